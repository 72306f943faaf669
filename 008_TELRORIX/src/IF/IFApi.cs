namespace IF
{
    /// <summary>
    /// Contract of the vendor software plug-in ("SW dlls\dlf0s001\DLF0S001.dll"). The plug-in's first exported
    /// class assignable to IFApi (see TELRORIX.AsemblyLoader.VendorDllLoader) overrides these members;
    /// this base answers that it knows no software.
    /// </summary>
    public class IFApi
    {
        /// <summary>Writes the list of vendor software (SwList XML) to outSwListFileName.</summary>
        public virtual bool SiGetSwList(ref string outSwListFileName, string inType, string inName)
        {
            return false;
        }

        public virtual bool SiCheckSw(string inSwId, string inType, string inName)
        {
            return false;
        }

        public virtual bool SiGetLaunchCommand(string inLaunchSwFileName, ref string outLaunchCommand, ref int ioLaunchCommandStrSize)
        {
            return false;
        }

        public virtual bool SiLaunchSw(string inLaunchSwFileName)
        {
            return false;
        }

        /// <summary>Reads the module XML retrieved from the server and writes its SwInfo XML to outSwInfoFileName.</summary>
        public virtual bool SiGetSwInfo(string inSwId, string inRetrievedSwInfoFileName, string outSwInfoFileName, ref int outResultCode)
        {
            return false;
        }

        public virtual bool SiSwUpdate(string inRetrievedFileName, string inModuleId, ref int outResultCode)
        {
            return false;
        }

        /// <summary>Install parameters of an installed vendor module, or null.</summary>
        public virtual ModuleSw SiGetVerify(string moduleID)
        {
            return null;
        }

        public virtual bool SiSetVerify(ModuleSw module)
        {
            return false;
        }
    }
}
