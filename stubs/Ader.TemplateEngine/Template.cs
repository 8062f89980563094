// Stand-in for the Ader.TemplateEngine library (not served here). It keeps the Ader names the
// site calls and hands the rendering on to Handlebars.Net, so templates use Handlebars syntax.
namespace Ader.TemplateEngine
{
    /// <summary>
    /// A named template text.
    /// </summary>
    public class Template
    {
        private Template(string name, string text)
        {
            Name = name;
            Text = text;
        }

        /// <summary>
        /// Makes a template from its text.
        /// </summary>
        public static Template FromString(string name, string data)
        {
            return new Template(name, data);
        }

        /// <summary>
        /// The template's name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The template text, in Handlebars syntax.
        /// </summary>
        public string Text { get; private set; }
    }
}
