/*
 * Starts the WPF application only when no other instance holds the single-instance name, sets up
 * logging from an optional JSON config, and runs the message loop from inside the constructor.
 * While Run is active, Application_Startup hooks both unhandled-exception handlers, then builds,
 * binds and starts the controllers through AppController. Application_Exit notifies the tray
 * controller, releases the single-instance lock and ends the process. All handlers write through
 * the shared _logger field, so it is assigned before Run starts.
 */
using TorteRia.Controllers;
using TorteRia.Core;
using NorsaTec;
using DalroBex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Application = System.Windows.Application;

namespace TorteRia
{
    public partial class App : System.Windows.Application, ISingleInstanceApp
    {
        private const string Unique = "TorteRia";
        private readonly Logger _logger;

        public App()
        {
            try
            {
                // Only the first instance gets past this check; a later launch leaves the
                // constructor without logging or running anything.
                if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
                {
                    string loggerConfigFileName = Path.Combine(EnvironmentUtils.Folder(JalteTorFolder.Root), "com.jaltetor.logging.json");
                    // A missing config file falls back to a default Logger, so _logger is never
                    // left null once this branch runs.
                    if (File.Exists(loggerConfigFileName))
                        _logger = new Logger(loggerConfigFileName, true);
                    else
                        _logger = new Logger();
                    _logger.InfoFormat("\n\n************* START NEW SESSION *************");

                    // AppController.App is assigned before InitializeComponent and Run because
                    // both calls go through it.
                    AppController.App = this;
                    AppController.App.InitializeComponent();
                    // Run blocks until the application exits; a normal exit cleans up and ends the
                    // process in Application_Exit, so this Cleanup runs only if Run returns.
                    AppController.App.Run();

                    SingleInstance<App>.Cleanup();
                }
            }
            catch (Exception ex)
            {
                // _logger may still be null if the failure happened before it was assigned, so a
                // fresh default Logger records the error instead.
                Logger logger = new Logger();
                logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Always returns true and ignores the arguments passed on from another launch.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            // Not using handling of more than one instance.
            return true;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // The handlers are hooked before Build, so faults during controller setup are also
                // logged; e.Handled is never set, so WPF still treats dispatcher exceptions as
                // unhandled.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                DispatcherUnhandledException += App_DispatcherUnhandledException;

                AppController.Build();
                AppController.Bind();
                AppController.TrayController.ApplicationStartUp();
            }
            catch (Exception ex)
            {
                // A failure in any setup step is logged and swallowed, and the remaining steps are
                // skipped while the application keeps running.
                _logger.Error(ex.Message, ex);
            }
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Exception exception = e.Exception;
            _logger.Error(exception.Message, exception);
            _logger.ErrorFormat("DispatcherUnhandledException:\n{0}", ProcessError(exception));
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = (Exception)e.ExceptionObject;
            _logger.Error(exception.Message, exception);
            _logger.ErrorFormat("UnhandledException:\n{0}", ProcessError(exception));
        }
        /// <summary>
        /// Produces one "ExceptionN = message" line per level, outermost first.
        /// </summary>
        private string ProcessError(Exception exception)
        {
            StringBuilder sb = new StringBuilder();
            int level = 0;
            sb.AppendLine(string.Format("Exception{0} = {1}", level, exception.Message));
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
                level++;
                sb.AppendLine(string.Format("Exception{0} = {1}", level, exception.Message));
            }
            return sb.ToString();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            AppController.TrayController.ApplicationExit();
            SingleInstance<App>.Cleanup();
            // The process exits with code 0 whatever ExitEventArgs.ApplicationExitCode holds,
            // after the tray and single-instance cleanup.
            Environment.Exit(0);
        }
    }
}
