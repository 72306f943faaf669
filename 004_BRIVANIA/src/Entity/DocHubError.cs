namespace BRIVANIA.Entity
{
    /// <summary>
    /// Error body of the cloud service.
    /// </summary>
    public class DocHubError
    {
        public string faultstring;
    }
}
