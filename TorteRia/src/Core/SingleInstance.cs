/*
 * Keeps one instance of the application per user. The first instance holds a named mutex and
 * listens on a named pipe of the same name; a later instance finds the mutex taken, sends its
 * command line (split as Windows splits it) through the pipe and reports that it is not the
 * first. The first instance hands each command line it receives to its
 * ISingleInstanceApp.SignalExternalCommandLineArgs on its UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace TorteRia.Core
{
	public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
	{
		/// <summary>How long a later instance waits for the first one to take its arguments.</summary>
		private const int ConnectTimeoutMilliseconds = 5000;

		private static Mutex _singleInstanceMutex;
		private static CancellationTokenSource _stopListening;

		public static bool InitializeAsFirstInstance(string uniqueName)
		{
			string applicationIdentifier = uniqueName + Environment.UserName;
			bool firstInstance;
			var mutex = new Mutex(true, applicationIdentifier, out firstInstance);
			if (firstInstance)
			{
				_singleInstanceMutex = mutex;
				_stopListening = new CancellationTokenSource();
				Task.Run(() => ListenForArguments(applicationIdentifier, _stopListening.Token));
				return true;
			}

			mutex.Close();
			SignalFirstInstance(applicationIdentifier, NativeMethods.CommandLineToArgvW(Environment.CommandLine));
			return false;
		}

		/// <summary>
		/// Stops listening and releases the mutex; a second call does nothing.
		/// </summary>
		public static void Cleanup()
		{
			if (_stopListening != null)
			{
				_stopListening.Cancel();
				_stopListening = null;
			}
			if (_singleInstanceMutex != null)
			{
				_singleInstanceMutex.ReleaseMutex();
				_singleInstanceMutex.Close();
				_singleInstanceMutex = null;
			}
		}

		private static void SignalFirstInstance(string pipeName, IList<string> args)
		{
			try
			{
				using (var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
				{
					pipe.Connect(ConnectTimeoutMilliseconds);
					using (var writer = new BinaryWriter(pipe))
					{
						writer.Write(args.Count);
						foreach (string arg in args)
							writer.Write(arg);
					}
				}
			}
			catch (Exception)
			{
				// The first instance is busy or ending: the arguments are dropped and this
				// instance still ends.
			}
		}

		private static async Task ListenForArguments(string pipeName, CancellationToken stop)
		{
			while (!stop.IsCancellationRequested)
			{
				try
				{
					using (var pipe = new NamedPipeServerStream(pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
					{
						await pipe.WaitForConnectionAsync(stop);
						var args = new List<string>();
						using (var reader = new BinaryReader(pipe))
						{
							for (int count = reader.ReadInt32(); count > 0; count--)
								args.Add(reader.ReadString());
						}
						Application application = Application.Current;
						if (application != null)
							_ = application.Dispatcher.BeginInvoke(new Action(() => ((TApplication)application).SignalExternalCommandLineArgs(args)));
					}
				}
				catch (OperationCanceledException)
				{
					return;
				}
				catch (IOException)
				{
					// A later instance that went away mid-message: wait for the next one.
				}
			}
		}
	}
}
