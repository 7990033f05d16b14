/*
 * Holds the user facts gathered by UserController. Each property is set once, in the constructor,
 * and has a private setter, so code outside this class cannot change it.
 */
namespace SBO.Feedback.Model
{
	class User
	{
		internal string UserCode { get; private set; }
		internal string DotNetVersionNumber { get; private set; }
		internal string OsVersionNumber { get; private set; }
		internal bool CockPit { get; private set; }
		internal string Resolution { get; private set; }
		internal string Language { get; private set; }
		internal bool SuperUser { get; private set; }

		public User(string userCode, string dotNetVersionNumber, string osVersionNumber, bool cockPit, string resolution, string language, bool superUser)
		{
			UserCode = userCode;
			DotNetVersionNumber = dotNetVersionNumber;
			OsVersionNumber = osVersionNumber;
			CockPit = cockPit;
			Resolution = resolution;
			Language = language;
			SuperUser = superUser;
		}
	}
}
