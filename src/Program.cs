using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace MelvoVex.LaMP
{
		public class TaskInfo
		{
				public string appLang;
				public static TaskInfo ti = new TaskInfo();

				public CultureInfo ci;

				private TaskInfo()
				{
						try
						{
								// lang.ini beside the executable holds the culture name; if it is
								// missing or unreadable the default is "en".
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
								// An invalid culture name falls back to English, and appLang is
								// reset so both fields stay consistent.
								ci = new CultureInfo("en");
								appLang = "en";
								Trace.TraceWarning("lang not defined. Set lang as " + ci.EnglishName);
						}
				}
		}
}
