/*
 * Holds a tree of templates: each template has child templates and a name-to-value property bag,
 * both created empty by the constructor.
 */
using System.Collections.Generic;

namespace RensaRio.Gui
{
	public class UiTemplate
	{
		private List<UiTemplate> templates;
		private Dictionary<string, object> properties;

		/// <summary>
		/// The setters accept any list, null included.
		/// </summary>
		public List<UiTemplate> Templates 
		{
			get { return templates; }
			set { templates = value; }
		}

		public Dictionary<string, object> Properties 
		{
			get { return properties; }
			set { properties = value; }
		}

		public UiTemplate()
		{
			templates = new List<UiTemplate>();
			properties = new Dictionary<string, object>();
		}
	}
}
