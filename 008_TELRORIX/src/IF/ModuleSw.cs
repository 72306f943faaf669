namespace IF
{
    /// <summary>
    /// Install parameters of a vendor module, exchanged with the vendor plug-in (IFApi.SiGetVerify / SiSetVerify).
    /// </summary>
    public class ModuleSw
    {
        public string moduleID { get; set; }
        public string ExecCom { get; set; }
        public string ExecDir { get; set; }
        public string ExecPar { get; set; }
        public string ExecLog { get; set; }
        public string ExtractPar { get; set; }
        public string ExtractType { get; set; }
        public string verify { get; set; }
    }
}
