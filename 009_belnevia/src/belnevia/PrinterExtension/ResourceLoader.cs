/*
 * Loads localized strings by name from the resource object that ResourceSelector picks for the
 * current UI culture.
 */
using System;
using System.Reflection;

namespace belnevia.PrinterExtension
{
	public class ResourceLoader
	{
		private belnevia.PrinterExtension.ResourceSelector selector;
		private Object resource;

		public ResourceLoader ()
		{
			this.selector = new belnevia.PrinterExtension.ResourceSelector();
			this.resource = this.selector.GetResource();		
		}
	
		public String Load (String stringID)
		{
			// Looks up a public property named stringID through reflection; an unknown ID makes
			// GetProperty return null, and the next call then throws.
			PropertyInfo propertyInfo = this.resource.GetType().GetProperty(stringID);
			return (String)propertyInfo.GetValue(this.resource, null);
		}
	}
}
