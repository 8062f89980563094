// Stand-in for the Ader.TemplateEngine library (not served here). It keeps the Ader names the
// site calls and hands the rendering on to Handlebars.Net, so templates use Handlebars syntax.
using System;
using System.Collections.Generic;
using HandlebarsDotNet;

namespace Ader.TemplateEngine
{
    /// <summary>
    /// Holds named values and renders a template with them. The template is compiled once, so
    /// one manager can render many times with changed values. Values are written as they are,
    /// without HTML escaping. Names are matched without regard to case, as Handlebars.Net does
    /// for object members (it also folds "Word" and "word" into one path within a template).
    /// </summary>
    public class TemplateManager
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly HandlebarsTemplate<object, object> compiled;

        public TemplateManager(Template template)
        {
            IHandlebars handlebars = Handlebars.Create(new HandlebarsConfiguration { NoEscape = true });
            compiled = handlebars.Compile(template.Text ?? string.Empty);
        }

        /// <summary>
        /// Sets (or replaces) the value the template reads under name.
        /// </summary>
        public void SetValue(string name, object value)
        {
            values[name] = value;
        }

        /// <summary>
        /// Renders the template with the values set so far.
        /// </summary>
        public string Process()
        {
            return compiled(values);
        }
    }
}
