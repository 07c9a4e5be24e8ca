using System;

namespace CYTETEC
{
	/// <summary>
	/// Thrown when the dossier folder cannot be created or a file cannot be added to it.
	/// </summary>
	public class WoningDossierException : Exception
	{
		public WoningDossierException(string message)
			: base(message)
		{
		}

		public WoningDossierException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
