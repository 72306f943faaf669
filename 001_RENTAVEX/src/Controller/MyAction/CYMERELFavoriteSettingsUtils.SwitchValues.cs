/*
 * Validates the raw favorite-setting values (color mode, resolution, page size, OCR language,
 * on/off flags, density, contrast, file format) and converts them to the form that is stored. Each
 * method takes an input string and a ref output. It writes the output only when the value is
 * accepted and returns true in that case. An unrecognised value returns false and leaves the
 * output untouched. Any exception, such as a null input or non-numeric text, is logged and also
 * returns false.
 */
using TELRORIX;
using TELRORIX.Common;
using System;
using System.Linq;

namespace RENTAVEX.Controller.MyAction
{
	public partial class CYMERELFavoriteSettingsUtils
	{
		/// <summary>
		/// Matching is case-sensitive and yields a numeric code, e.g. "GrayScale" becomes "2" and
		/// "grayscale" is rejected.
		/// </summary>
		private bool SwitchColorMode(string colorMode, ref string newValue)
		{
			bool result = true;
			try
			{
				if (!(colorMode == "FullColor"))
				{
					if (!(colorMode == "GrayScale"))
					{
						if (!(colorMode == "BlackWhite"))
						{
							result = false;
						}
						else
						{
							newValue = "4";
						}
					}
					else
					{
						newValue = "2";
					}
				}
				else
				{
					newValue = "1";
				}
			}
			catch (System.Exception value)
			{
				result = false;
				LogCtrl.WritelogError(value);
			}
			return result;
		}

		private bool SwitchResolution(string resolution, ref string newValue)
		{
			bool result = true;
			try
			{
				// A null string converts to 0 and is rejected below without an exception.
				// Surrounding whitespace is allowed by the parse, and the original string is kept
				// as the output.
				int num = Convert.ToInt32(resolution);
				if (num == 200 || num == 300 || num == 400 || num == 600)
				{
					newValue = resolution;
				}
				else
				{
					result = false;
				}
			}
			catch (System.Exception value)
			{
				result = false;
				LogCtrl.WritelogError(value);
			}
			return result;
		}

		private bool SwitchDocumentSize(string documentSize, ref string newValue)
		{
			bool result = true;
			// Sizes in this list are stored unchanged.
			string[] array = {
				Constant.PAGESIZE_A3,
				Constant.PAGESIZE_A4,
				Constant.PAGESIZE_A5,
				Constant.PAGESIZE_A6,
				Constant.PAGESIZE_B4,
				Constant.PAGESIZE_B5,
				Constant.PAGESIZE_B6,
				Constant.PAGESIZE_LETTER
			};
			try
			{
				if (array.Contains(documentSize))
				{
					newValue = documentSize;
				}
				else if (documentSize.Equals(Constant.PAGESIZE_LEGAL_14))
				{
					newValue = Constant.PAGESIZE_LEGAL;
				}
				else
				{
					result = false;
				}
			}
			catch (System.Exception value)
			{
				result = false;
				LogCtrl.WritelogError(value);
			}
			return result;
		}

		private bool SwitchOCRLanguage(string ocrLanguage, ref string newValue)
		{
			bool result = true;
			try
			{
				if (ocrLanguage.Equals(Constant.OCR_LANGUAGE_AUTO)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_ENG)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_FRE)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_GER)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_ITA)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_NOR)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_SPA)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_SWE)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_DUT)
					|| ocrLanguage.Equals(Constant.OCR_LANGUAGE_DAN))
				{
					newValue = ocrLanguage;
				}
				else
				{
					result = false;
				}
			}
			catch (System.Exception value)
			{
				result = false;
				LogCtrl.WritelogError(value);
			}
			return result;
		}

		private bool SwitchBlankPageOREnhancement(string inputValue, ref string newValue)
		{
			bool result = true;
			try
			{
				// Both checks upper-case first, so "on" is accepted and stored as its upper-case
				// form.
				if (inputValue.ToUpper().Equals(Constant.OFF) || inputValue.ToUpper().Equals(Constant.ON))
				{
					newValue = inputValue.ToUpper();
				}
				else
				{
					result = false;
				}
			}
			catch (System.Exception value)
			{
				result = false;
				LogCtrl.WritelogError(value);
			}
			return result;
		}

		private bool SwitchDensity(string inputValue, ref string newValue)
		{
			bool result = true;
			try
			{
				// The sign is inverted before storing, so "250" is stored as "-250". Because the
				// limits are symmetric, the accepted input range is still -1000 to 1000.
				int num = Convert.ToInt32(inputValue) * -1;
				if (num < -1000)
				{
					result = false;
				}
				else if (num > 1000)
				{
					result = false;
				}
				else
				{
					newValue = num.ToString();
				}
			}
			catch (System.Exception value)
			{
				result = false;
				LogCtrl.WritelogError(value);
			}
			return result;
		}

		private bool SwitchContrast(string inputValue, ref string newValue)
		{
			bool result = true;
			try
			{
				int num = Convert.ToInt32(inputValue);
				if (num < -1000)
				{
					result = false;
				}
				else if (num > 1000)
				{
					result = false;
				}
				else
				{
					// The original text is kept rather than the parsed number, so "+50" is stored
					// as "+50".
					newValue = inputValue;
				}
			}
			catch (System.Exception value)
			{
				result = false;
				LogCtrl.WritelogError(value);
			}
			return result;
		}

		private bool SwitchFileFormat(string inputValue, ref string newValue)
		{
			bool result = true;
			try
			{
				// The constant table translates the accepted key into the stored value, so the
				// output may differ from the input.
				if (Constant.CYMEREL_FAVORITE_SETTINGS_FILE_FORMAT.ContainsKey(inputValue))
				{
					newValue = Constant.CYMEREL_FAVORITE_SETTINGS_FILE_FORMAT[inputValue];
				}
				else
				{
					result = false;
				}
			}
			catch (System.Exception value)
			{
				result = false;
				LogCtrl.WritelogError(value);
			}
			return result;
		}

		/// <summary>
		/// A fixed list of four root-key constants, shared by all instances.
		/// </summary>
		private static readonly string[] SCAN_ROOTKEY_LIST = new string[]
		{
			Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_SCAN,
			Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_OCR_SCAN,
			Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_EMAIL_ME,
			Constant.CYMEREL_FAVORITE_SETTINGS_ROOT_VCARD
		};
	}
}
