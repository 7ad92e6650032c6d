/*
 * Declares one method through which an application receives a list of argument strings and answers
 * with a bool.
 */
using System.Collections.Generic;

namespace TorteRia.Core
{
	public interface ISingleInstanceApp
	{
		/// <summary>
		/// A string containing one line with the needed arguments to be passed to the first instance of the application
		/// </summary>
		// ReSharper disable once UnusedMemberInSuper.Global
		// ReSharper disable once UnusedParameter.Global
		bool SignalExternalCommandLineArgs(IList<string> args);
	}
}
