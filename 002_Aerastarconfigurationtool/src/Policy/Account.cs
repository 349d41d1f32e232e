namespace Valbetra.Dornezo.Configurator.Policy
{
	using System;

	/// <summary>
	/// Provide information about user's account
	/// </summary>
	public class Account
	{
		private readonly string name;

		private readonly string password;

		private readonly Roles role;

		/// <summary>
		/// Create account according to specified parameters
		/// </summary>
		/// <param name="name">User name</param>
		/// <param name="password">User password</param>
		/// <param name="role">User role</param>
		public Account(string name, string password, Roles role)
		{
			// A null name gets ArgumentNullException and an empty one gets ArgumentException. The
			// password may be null.
			if (name == null) {
				throw new ArgumentNullException("name");
			}

			if (String.IsNullOrEmpty(name)) {
				throw new ArgumentException(@"Argument 'name' is empty");
			}

			this.name = name;
			this.password = password;
			this.role = role;
		}

		/// <summary>
		/// Get user's name
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Get user's role
		/// </summary>
		public Roles Role
		{
			get { return role; }
		}

		/// <summary>
		/// Check user's password
		/// </summary>
		/// <param name="name">Reference name</param>
		/// <param name="password">Reference password</param>
		/// <returns>True, if password is valid. False otherwise</returns>
		public bool Check(string name, string password)
		{
			// Ordinal, case-sensitive comparison.
			if (this.Name != name) {
				return false;
			}

			// A null or empty stored password accepts any password for this name.
			if (String.IsNullOrEmpty(this.password)) {
				return true;
			}

			return this.password == password;
		}
	}
}
