/*
 * Replacement for the maker's language library: the language that the maker's programs share,
 * read from the MultiLanguage subkey of the local machine with an event when it changes, and the
 * loading of a window's texts from the language files beside the program.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using Microsoft.Win32;
using Gigabyte.WinRegistry;

namespace Gigabyte.MultiLanguage
{
    /// <summary>
    /// The sections of a language file.
    /// </summary>
    public enum MessageType
    {
        Text
    }

    public class MultiLanguageChangedEventArgs : EventArgs
    {
        public MultiLanguageChangedEventArgs(string language)
        {
            this.Language = language;
        }

        public string Language { get; private set; }
    }

    /// <summary>
    /// The shared language setting; "eng" when the value is missing. The subkey is created when
    /// missing, since a watcher cannot start on a missing key.
    /// </summary>
    public class MultiLanguagePath : IDisposable
    {
        const string REG_SUBKEY_MULTI_LANGUAGE = "MultiLanguage";
        const string REG_LANGUAGE = "Language";
        const string DEFAULT_LANGUAGE = "eng";

        private readonly string m_subkey;
        private readonly RegistryValueChange m_languageWatcher;

        public event EventHandler<MultiLanguageChangedEventArgs> MultiLanguageChanged;

        public MultiLanguagePath()
        {
            string rootFolder;
            RegistryGigabyteKeyPath.Get(REG_SUBKEY_MULTI_LANGUAGE, true, out rootFolder, out m_subkey);
            var registryKeyHandle = new RegistryKeyHandle();
            if (!registryKeyHandle.IsSubkeyExist(RegistryHive.LocalMachine, m_subkey))
            {
                registryKeyHandle.CreateSubKey(RegistryHive.LocalMachine, m_subkey);
            }

            m_languageWatcher = new RegistryValueChange(Registry.LocalMachine, m_subkey.Replace("\\", "\\\\"), REG_LANGUAGE);
            m_languageWatcher.RegistryValueChanged += (sender, e) =>
            {
                string language;
                this.GetLanguage(out language);
                this.MultiLanguageChanged?.Invoke(this, new MultiLanguageChangedEventArgs(language));
            };
            m_languageWatcher.Start();
        }

        public void GetLanguage(out string language)
        {
            language = Registry.GetValue(Registry.LocalMachine.Name + "\\" + m_subkey, REG_LANGUAGE, null) as string ?? DEFAULT_LANGUAGE;
        }

        public void Dispose()
        {
            m_languageWatcher.Stop();
        }
    }

    /// <summary>
    /// The texts of a window: an XmlDataProvider among the owner's resources, whose document is
    /// loaded from Language\&lt;language&gt;\&lt;fileName&gt; in the working directory.
    /// </summary>
    public class MultiLanguageResource
    {
        const string LANGUAGE_FOLDER = "Language";

        private readonly FrameworkElement m_owner;
        private readonly string m_providerKey;
        private readonly string m_fileName;

        public MultiLanguageResource(FrameworkElement owner, string providerKey, string fileName)
        {
            m_owner = owner;
            m_providerKey = providerKey;
            m_fileName = fileName;
        }

        /// <summary>
        /// Loads the language's file into the provider. When the file is missing, keepCurrentIfMissing
        /// leaves the provider's document as it is; otherwise loading throws.
        /// </summary>
        public void LoadResource(string language, bool keepCurrentIfMissing)
        {
            string path = Path.Combine(LANGUAGE_FOLDER, language, m_fileName);
            if (keepCurrentIfMissing && !File.Exists(path))
            {
                return;
            }

            var document = new XmlDocument();
            document.Load(path);
            this.FindProvider().Document = document;
        }

        /// <summary>
        /// The text of &lt;messageType&gt;/&lt;nodeName&gt; under the document's root, empty when absent.
        /// </summary>
        public void GetString(MessageType messageType, string nodeName, out string text)
        {
            XmlNode node = this.FindProvider().Document?.DocumentElement?.SelectSingleNode(messageType + "/" + nodeName);
            text = node?.InnerText ?? string.Empty;
        }

        private XmlDataProvider FindProvider()
        {
            return (XmlDataProvider)m_owner.FindResource(m_providerKey);
        }
    }
}
