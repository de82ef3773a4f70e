/*
 * Keeps one install record in an XML file under the application folder: created with a new GUID on
 * first run, and rewritten when the stored version, language or license differ from the running
 * program. InitInstallInfoFile is the entry point; it either builds and saves a fresh record or
 * reads the file through ReadFromXmlFile. If anything throws, it falls back to an unsaved
 * in-memory record. Read and write errors are logged through Trace and swallowed, so callers get
 * null, an empty string or an unchanged file instead of an exception.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace MelvoVex.LaMP
{
	[XmlRoot("InstallInfo")]
	public class InstallInfoFile
	{
		// ------------------------------------------------
		public string id_install    = "";
		public string ver    = "";
		public string lic    = "";
		public string lang    = "";
		public DateTime dt_install = DateTime.MinValue;
		public DateTime dt_upgrade = DateTime.MinValue;
		public DateTime dt_ytv_update = DateTime.MinValue;

		/// <summary>
		/// Left out of the XML, so a record read from disk has this empty until InitInstallInfoFile
		/// sets "install" or "update" for the current run.
		/// </summary>
		[XmlIgnore]
		public string upd_type = "";

		// ------------------------------------------------
		public static String path_ii = Globals.appData.ApplicationFolderPath + @"\" + "install_info.xml";

		//*******************************************************************************************
		private XmlSerializer xs;
		//*******************************************************************************************

		//*******************************************************************************************
		private InstallInfoFile()
		{
			// Deserialization also runs this constructor, so read and new instances alike get the
			// serializer that Save, FullClone and SerializeToXmlString use.
			this.xs = new XmlSerializer(typeof(InstallInfoFile));
		}     
		//*******************************************************************************************

		//*******************************************************************************************
		public static InstallInfoFile InitInstallInfoFile()
		{

            InstallInfoFile ii = null;
			try
			{
               // ---------------------------------------
               if (!File.Exists(InstallInfoFile.path_ii))
                  // Create install info
               {
                  ii = new InstallInfoFile();

                  ii.upd_type = "install";

                  // Generated only in this branch; the update branch never touches id_install, so
                  // it stays fixed across later runs.
                  ii.id_install = Guid.NewGuid().ToString();
                  ii.ver = Globals.assFileVersion_full;
                  ii.lang = TaskInfo.ti.appLang;
                  ii.lic = InstallInfoFile.GetTypeLicense();
                  ii.dt_install = System.DateTime.UtcNow;
                  ii.dt_upgrade = System.DateTime.UtcNow;
                  // Save swallows its own errors, so a failed write still returns this record and
                  // the next start takes this branch again.
                  ii.Save();
               }
               else
                  // Read and check for changes
               {
                  // If the file cannot be parsed, this returns null, the next line throws, and the
                  // catch below supplies the fallback.
                  ii = InstallInfoFile.ReadFromXmlFile();
                  ii.upd_type = "update";

                  // Any one difference triggers a rewrite. For example, stored lang "en" with a
                  // current appLang of "de" gives true, so ver, lang and lic are refreshed and
                  // dt_upgrade is set, while id_install and dt_install stay as read.
                  bool forUpdate = (ii.ver != Globals.assFileVersion_full) ||
                     (ii.lang != TaskInfo.ti.appLang) ||
                      (ii.lic != GetTypeLicense());
                  if (forUpdate)
                  {
                     ii.ver = Globals.assFileVersion_full;
                     ii.lang = TaskInfo.ti.appLang;                  
                     ii.lic = GetTypeLicense();
                     ii.dt_upgrade = System.DateTime.UtcNow;
                     // ii.dt_install -- the same
                     ii.Save();
                  }
               }
               //--------------------------------------------
            }
			catch (Exception )
			{
				// A record that was already loaded is returned as is. The fallback is not saved,
				// uses Guid.Empty instead of a new GUID and leaves upd_type empty.
				if (ii == null)
				{
					ii = new InstallInfoFile();
					ii.id_install = Guid.Empty.ToString();
					ii.dt_install = System.DateTime.UtcNow;
					ii.dt_upgrade = ii.dt_install;
               ii.ver = Globals.assFileVersion_full;
               ii.lang = TaskInfo.ti.appLang;
               ii.lic = InstallInfoFile.GetTypeLicense();
               ii.dt_upgrade = System.DateTime.UtcNow;
				}
			}
         return ii;

		}
		//------------------------------------------------

		//------------------------------------------------
		static
		private string GetTypeLicense()
		{
			string lic;

			// Always "free", so lic only differs from the stored value when the file holds another
			// string.
			lic = "free";
			
			return lic;
		}
		//------------------------------------------------

		//*******************************************************************************************
		public InstallInfoFile FullClone()
		{
			// Deep copy by an XML round trip, so only serialized public fields carry over;
			// upd_type is copied back by hand afterwards.
			return SerDeserObject(this);  
		}

		//*******************************************************************************************
		private InstallInfoFile SerDeserObject(InstallInfoFile clonedObject)
		{
			InstallInfoFile o = null;
			using (MemoryStream ms = new MemoryStream())
			{
				xs.Serialize(ms, clonedObject);
				ms.Position = 0;
				o = (InstallInfoFile)xs.Deserialize(ms);
			}
			o.upd_type = clonedObject.upd_type;
			return o;
		}

		//*******************************************************************************************
		public void Save()
		{
			string filePath = InstallInfoFile.path_ii;

			if (filePath.Length > 0)
			{
				FileStream fs = null;
				try
				{
					// FileMode.Create truncates an existing file, so the whole record is
					// rewritten; FileShare.ReadWrite lets others keep the file open.
					fs = File.Open(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
					using (StreamWriter writer = new StreamWriter(fs, System.Text.Encoding.UTF8))
					{
						xs.Serialize(writer, this);
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError("LampConfig:SerializeToFile(): " + ex.ToString());
				}
				finally
				{
					if (fs != null) fs.Close();
					fs = null;
				}
			}
			return;
		}
		//*******************************************************************************************

		//*******************************************************************************************
		public string SerializeToXmlString()
		{
			// Stays empty if serialization throws, so failure shows up only in the trace.
			string xmlStr = "";
			MemoryStream ms = null;
			try
			{
				ms = new MemoryStream();
				ms.Position = 0;
				using (StreamWriter writer = new StreamWriter(ms, System.Text.Encoding.UTF8))
				{

					xs.Serialize(writer, this);
					ms.Position = 0;
					using (TextReader reader = new StreamReader(ms))
					{
						xmlStr = reader.ReadToEnd();
					}
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("LampConfig:SerializeToString(): " + ex.ToString());
			}
			finally
			{
				if (ms != null) ms.Close();
				ms = null;
			}
			return xmlStr;
		}
		//*******************************************************************************************

		//*******************************************************************************************
		static
		private InstallInfoFile ReadFromXmlFile()
		{

			// Static, so it has no instance serializer and builds its own.
			XmlSerializer xs = new XmlSerializer(typeof(InstallInfoFile));
			System.String filePath = InstallInfoFile.path_ii;
			InstallInfoFile _tmpInstallInfoFile = null;


			// A missing file gives null without logging; a malformed or unreadable file gives null
			// after logging.
			if (!File.Exists(filePath))
			{
				return _tmpInstallInfoFile;
			}

			FileStream fs = null;
			try
			{
				fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				using (StreamReader reader = new StreamReader(fs, System.Text.Encoding.UTF8))
				{
					_tmpInstallInfoFile = (InstallInfoFile)xs.Deserialize(reader); 
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("LampConfig:DeserializeFromFile(): " + ex.ToString());
			}
			finally
			{
				if (fs != null) fs.Close();
				fs = null;
			}
			return _tmpInstallInfoFile;
		}
		//*******************************************************************************************

		//*******************************************************************************************
		static
		private InstallInfoFile ReadFromXmlString(System.String xml)
		{
			// Same contract as ReadFromXmlFile but from text: null plus a trace entry when the
			// text is not a valid record or is null.
			XmlSerializer xs = new XmlSerializer(typeof(InstallInfoFile));
			InstallInfoFile _tmpInstallInfoFile = null;
			try
			{
				using (StringReader reader = new StringReader(xml))
				{
					_tmpInstallInfoFile = (InstallInfoFile)xs.Deserialize(reader);
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError("LampConfig:DeserializeFromString(): " + ex.ToString());
			}
			return _tmpInstallInfoFile;
		}
		//*******************************************************************************************

		//=================================================================================


	}


}
