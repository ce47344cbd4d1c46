// Reports errors inside the application that the user does not need to act on.
using System;

namespace PelvoZa.libSvUtilities.Logging
{
	public static class Log
	{
		public static void HandleInternalError(string message)
		{
			Console.WriteLine("Internal error: " + message);
		}
	}
}
