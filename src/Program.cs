/*
 * Main sets the UI culture from the TaskInfo singleton, loads install info into Globals, starts
 * YtvUpdater.LoadNewYtvIDs with the shared lampUpdater on a background thread, then runs the main
 * form.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace MelvoVex.LaMP
{
		static class Program
		{
				/// <summary>
				/// The clip update from the program's site, filled in the background at start.
				/// </summary>
				public static LampUpdater lampUpdater;

				[STAThread]
				static void Main()
				{
						// The first access to TaskInfo.ti runs its constructor, so lang.ini is
						// read here, before any form exists.
						Thread.CurrentThread.CurrentUICulture = TaskInfo.ti.ci;
						Globals.ii = InstallInfoFile.InitInstallInfoFile();

						lampUpdater = new LampUpdater();
						Thread thUpdate = new Thread(new YtvUpdater(lampUpdater).LoadNewYtvIDs);
						// A background thread does not keep the process alive after the main form
						// closes.
						thUpdate.IsBackground = true;
						thUpdate.Start();

						Application.EnableVisualStyles();
						Application.SetCompatibleTextRenderingDefault(false);
						Application.Run(new FrmMain());
				}
		}

		public class TaskInfo
		{
				public string appLang;
				public static TaskInfo ti = new TaskInfo();

				public CultureInfo ci;

				/// <summary>
				/// Falls back to "en" when the file is unreadable or names no valid culture, so ci
				/// is never null after construction.
				/// </summary>
				private TaskInfo()
				{
						try
						{
								appLang = File.ReadAllText(Globals.exeDir + @"\lang.ini").Trim();
						}
						catch (Exception)
						{
								appLang = "en";
						}
						try
						{
								ci = new CultureInfo(appLang);
						}
						catch (Exception)
						{
								ci = new CultureInfo("en");
								appLang = "en";
								Trace.TraceWarning("lang not defined. Set lang as " + ci.EnglishName);
						}
				}
		}
}
