namespace LORRENIX
{

	/// <summary>
	/// Indicates server status when access service.
	/// </summary>
	public enum SERVERSTATUS
	{
		/// <summary>
		/// Not define.
		/// </summary>
		NOTDEFINE,
		/// <summary>
		/// Success status after access service.
		/// </summary>
		SUCCESSFULLY,
		/// <summary>
		/// Fail not access server.
		/// </summary>
		FALSE,
		/// <summary>
		/// Reject status after access service.
		/// </summary>
		ACCESSERROR,
		/// <summary>
		/// The path not exitst on server.
		/// </summary>
		FILENOTEXIST,
		/// <summary>
		/// Last authentication failed. Wrong username or password.
		/// </summary>
		WRONG_USERNAME_OR_PASSWORD,
		/// <summary>
		/// The server requires authorization to fulfill the request.
		/// </summary>
		UNAUTHORIZED,
		/// <summary>
		/// Normal connection.
		/// </summary>
		NORMAL_CONNECTION,
		/// <summary>
		///  The request contained valid data and was understood by the server, 
		///  but the server is refusing action.
		/// </summary>
		FORBIDDEN,
		/// <summary>
		/// File not need to be downloaded.
		/// </summary>
		FILE_NOT_NEED_TOBE_DOWNLOAD,
		/// <summary>
		/// File need to be downloaded.
		/// </summary>
		FILE_NEED_TOBE_DOWNLOAD,
		/// <summary>
		/// Disconnected from repository
		/// </summary>
		DISCONNECTED,
		/// <summary>
		/// Internal client error.
		/// </summary>
		CLIENT_ERROR,
		/// <summary>
		/// Internal server error.
		/// </summary>
		SERVER_ERROR,
		/// <summary>
		/// The client must first authenticate itself with the proxy
		/// </summary>
		PROXY_AUTHENTICATION_REQUIRED
	}
}
