/*
 * A serializable template record that JsOutputFactory saves and loads. UniqueJsName names its
 * .config file, and Site selects the schema entry to search (default "ALL"). EncodingName triggers
 * re-encoding only when it is "gb2312", and JsTemplateStr holds the {token} template.
 */
using System;
namespace NortaFen.SiteSearch.Core
{
    [Serializable]
    public class JsOutputInfo
    {

        private string _UniqueJsName = string.Empty;
        public string UniqueJsName
        {
            get { return _UniqueJsName; }
            set { _UniqueJsName = value; }
        }

        private string _JsDesc = string.Empty;
        public string JsDesc
        {
            get { return _JsDesc; }
            set { _JsDesc = value; }
        }
        private string _Site = "ALL";
        public string Site
        {
            get { return _Site; }
            set { _Site = value; }
        }
        private string _EncodingName = "utf-8";
        public string EncodingName
        {
            get { return _EncodingName; }
            set { _EncodingName = value; }
        }
        /// <summary>
        /// Filled once per rendered hit. Unknown tokens stay in the output as written.
        /// </summary>
        private string _JsTemplateStr = string.Empty;
        public string JsTemplateStr
        {
            get { return _JsTemplateStr; }
            set { _JsTemplateStr = value; }
        }
    }
}
