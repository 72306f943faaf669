/*
 * Returns the resource object that matches the current thread's UI culture. The culture name must
 * match a case exactly, so a culture such as de-AT does not get the de-DE resources and instead
 * falls to the default Resources class. Callers receive it as Object and read its properties
 * through reflection.
 */
using System;
using System.Threading;

namespace belnevia.PrinterExtension
{
	public class ResourceSelector
	{
        public Object GetResource()
		{
			Object resource;

			//Default Culture - en-US, nothing to do for en-US
			switch (Thread.CurrentThread.CurrentUICulture.Name)
			{
				case "da-DK":
					resource = new belnevia.PrinterExtension.Properties.Resources_da_DK();
					break;
				case "de-DE":
					resource = new belnevia.PrinterExtension.Properties.Resources_de_DE();
					break;
				case "es-ES":
					resource = new belnevia.PrinterExtension.Properties.Resources_es_ES();
					break;
                 case "fr-FR":
                 	resource = new belnevia.PrinterExtension.Properties.Resources_fr_FR();
                 	break;
				case "it-IT":
					resource = new belnevia.PrinterExtension.Properties.Resources_it_IT();
					break;
				case "nl-NL":
					resource = new belnevia.PrinterExtension.Properties.Resources_nl_NL();
					break;
				case "nb-NO":
					resource = new belnevia.PrinterExtension.Properties.Resources_nb_NO();
					break;
                 case "sv-SE":
                 	resource = new belnevia.PrinterExtension.Properties.Resources_sv_SE();
                 	break;
                 // Any culture not listed above, including en-US, uses the default Resources
                 // class.
                 default:
                 	resource = new belnevia.PrinterExtension.Properties.Resources();
                 	break;
			}

			return resource;
		}
	}
}
