namespace Valbetra.Dornezo.Configurator.Policy
{
	using System;

	/// <summary>
	/// Provide information about user's account
	/// </summary>
	public class Account
	{
		private readonly string nm;

		private readonly string pw;

		private readonly Roles rl;

		/// <summary>
		/// Create account according to specified parameters
		/// </summary>
		/// <param name="name">User name</param>
		/// <param name="password">User password</param>
		/// <param name="role">User role</param>
		public Account(string name, string password, Roles role)
		{
			if (name == null) {
				throw new ArgumentNullException("name");
			}

			if (String.IsNullOrEmpty(name)) {
				throw new ArgumentException(@"Argument 'name' is empty");
			}

			this.nm = name;
			this.pw = password;
			this.rl = role;
		}

		/// <summary>
		/// Get user's name
		/// </summary>
		public string Name
		{
			get { return nm; }
		}

		/// <summary>
		/// Get user's role
		/// </summary>
		public Roles Role
		{
			get { return rl; }
		}

		/// <summary>
		/// Check user's password
		/// </summary>
		/// <param name="name">Reference name</param>
		/// <param name="password">Reference password</param>
		/// <returns>True, if password is valid. False otherwise</returns>
		public bool Check(string name, string password)
		{
			if (this.Name != name) {
				return false;
			}

			if (String.IsNullOrEmpty(this.pw)) {
				return true;
			}

			return this.pw == password;
		}
	}
}
