using System;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;

namespace MelvoVex.LaMP
{
	/// <summary>
	/// The XML file kept beside an .srt (its path plus Globals.extSrtSubOffset): the offset that
	/// moves that subtitle track against the video.
	/// </summary>
	[XmlRoot("SrtInfo")]
	public class SrtInfoFile
	{
		// ------------------------------------------------
		/// <summary>
		/// sub offset in ms; if >0 the subtitle starts later than the video.
		/// </summary>
		public int sub_offset_ms = 0;

		//*******************************************************************************************
		private static XmlSerializer xs = new XmlSerializer(typeof(SrtInfoFile));
		//*******************************************************************************************

		public SrtInfoFile()
		{
		}

		//*******************************************************************************************
		public void Save(string filePath)
		{
			FileStream fs = null;
			try
			{
				fs = File.Open(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				using (StreamWriter writer = new StreamWriter(fs, System.Text.Encoding.UTF8))
				{
					xs.Serialize(writer, this);
				}
			}
			finally
			{
				if (fs != null) fs.Close();
				fs = null;
			}
		}
		//*******************************************************************************************

		//*******************************************************************************************
		public static SrtInfoFile ReadFromXmlFile(string filePath)
		{
			FileStream fs = null;
			try
			{
				fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				using (StreamReader reader = new StreamReader(fs, System.Text.Encoding.UTF8))
				{
					return (SrtInfoFile)xs.Deserialize(reader);
				}
			}
			finally
			{
				if (fs != null) fs.Close();
				fs = null;
			}
		}
		//*******************************************************************************************
	}
}
