/*
 * Maps the LoginPicture attribute of a custom configuration section to the string property
 * sLoginPic, which reads and writes through the base indexer.
 */
using System.Configuration;

namespace quaveTia.Client.Common
{
    internal class ConfigSectionData:ConfigurationSection
    {
        [ConfigurationProperty("LoginPicture")]
        public string sLoginPic
        {
            get { return (string)base["LoginPicture"]; }
            set { base["LoginPicture"] = value; }
        }
    }
}
