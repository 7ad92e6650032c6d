/*
 * Relays selection changes between registered components and manages a small file that holds a TCP
 * port number. Three tables map a sender key to a handler, one each for active metadata, 3D
 * display type and demosaic type. A component registers under a unique key, and each *Updated call
 * invokes every other registered handler, skipping the sender. The static methods locate the file
 * under a folder taken from a registry override or a default path, then write or read one Int32,
 * test for the file or delete it. They report failure as false, -1 or null instead of throwing.
 * Deriving from MarshalByRefObject lets an instance be used by reference across application-domain
 * or remoting boundaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace TorteRia.Controllers
{
	/// <summary>
	/// a class to control the execution flow of the program when it needs to link to another component
	/// </summary>
	public sealed class RalneRioSyncController : MarshalByRefObject
	{
		public int getTestValue()
		{
			return testValue;
		}
		public void setTestValue(int newValue)
		{
			testValue = newValue;
		}
		int testValue = 42;
		/// <summary>
		/// Each table maps a sender key string to that sender's handler delegate, one entry per
		/// key.
		/// </summary>
		private Hashtable activeMetadataUpdatersHashtable;
		private Hashtable threeDDisplayTypeUpdatersHashtable;
		private Hashtable demosaicTypeUpdatersHashtable;
		public RalneRioSyncController()
		{
			initialize();
		}
		private void initialize()
		{
			activeMetadataUpdatersHashtable = new Hashtable();
			threeDDisplayTypeUpdatersHashtable = new Hashtable();
			demosaicTypeUpdatersHashtable = new Hashtable();
		}

		/// <summary>
		/// Returns false when the key is already registered, so an existing handler is never
		/// replaced; clear it first to swap. A null key makes Hashtable throw
		/// ArgumentNullException, while a null handler is stored and later skipped.
		/// </summary>
		public bool setActiveMetadataUpdater(string sendingObjectKey, UpdateActiveMetadataHandler handler)
		{
			if (activeMetadataUpdatersHashtable.ContainsKey(sendingObjectKey))
				return false;
			else
			{
				activeMetadataUpdatersHashtable.Add(sendingObjectKey, handler);
				return true;
			}
		}

		/// <summary>
		/// Clearing a key that is not registered does nothing.
		/// </summary>
		public void clearActiveMetadataUpdater(string sendingObjectKey)
		{
			if (activeMetadataUpdatersHashtable.ContainsKey(sendingObjectKey))
				activeMetadataUpdatersHashtable.Remove(sendingObjectKey);
		}

		/// <summary>
		/// Calls every handler except the one stored under sendingObjectKey, so a sender does not
		/// receive its own change back. For example, with "A" and "B" registered,
		/// activeMetadataUpdated("A", list) calls only B's handler. Handlers run synchronously in
		/// Hashtable order. A handler that registers or clears an updater during the loop changes
		/// the table mid-enumeration, which makes the enumerator throw.
		/// </summary>
		public void activeMetadataUpdated(String sendingObjectKey, ArrayList activeMetadata)
		{
			if (activeMetadataUpdatersHashtable == null) return;
			foreach (DictionaryEntry handlerEntry in activeMetadataUpdatersHashtable)
			{
				if ((String)handlerEntry.Key == sendingObjectKey) continue;
				if (handlerEntry.Value != null)
					((UpdateActiveMetadataHandler)handlerEntry.Value)(activeMetadata);
			}
		}

		public bool setThreeDDisplayTypeUpdater(string sendingObjectKey, Update3DDisplayTypeHandler handler)
		{
			if (threeDDisplayTypeUpdatersHashtable.ContainsKey(sendingObjectKey))
				return false;
			else
			{
				threeDDisplayTypeUpdatersHashtable.Add(sendingObjectKey, handler);
				return true;
			}
		}

		public void clearThreeDDisplayTypeUpdater(string sendingObjectKey)
		{
			if (threeDDisplayTypeUpdatersHashtable.ContainsKey(sendingObjectKey))
				threeDDisplayTypeUpdatersHashtable.Remove(sendingObjectKey);
		}

		/// <summary>
		/// Same sender-skipping broadcast as activeMetadataUpdated, passing the selection as an
		/// int.
		/// </summary>
		public void threeDDisplayTypeUpdated(String sendingObjectKey, int newSelection)
		{
			if (threeDDisplayTypeUpdatersHashtable == null) return;
			foreach (DictionaryEntry handlerEntry in threeDDisplayTypeUpdatersHashtable)
			{
				if ((String)handlerEntry.Key == sendingObjectKey) continue;
				if (handlerEntry.Value != null)
					((Update3DDisplayTypeHandler)handlerEntry.Value)(newSelection);
			}
		}

		public bool setDemosaicTypeUpdater(string sendingObjectKey, UpdateDemosaicTypeHandler handler)
		{
			if (demosaicTypeUpdatersHashtable.ContainsKey(sendingObjectKey))
				return false;
			else
			{
				demosaicTypeUpdatersHashtable.Add(sendingObjectKey, handler);
				return true;
			}
		}

		public void clearDemosaicTypeUpdater(string sendingObjectKey)
		{
			if (demosaicTypeUpdatersHashtable.ContainsKey(sendingObjectKey))
				demosaicTypeUpdatersHashtable.Remove(sendingObjectKey);
		}

		/// <summary>
		/// Same sender-skipping broadcast as activeMetadataUpdated, passing the selection as an
		/// int.
		/// </summary>
		public void demosaicTypeUpdated(String sendingObjectKey, int newSelection)
		{
			if (demosaicTypeUpdatersHashtable == null) return;
			foreach (DictionaryEntry handlerEntry in demosaicTypeUpdatersHashtable)
			{
				if ((String)handlerEntry.Key == sendingObjectKey) continue;
				if (handlerEntry.Value != null)
					((UpdateDemosaicTypeHandler)handlerEntry.Value)(newSelection);
			}
		}

		/// <summary>
		/// Writes portID as a 4-byte little-endian Int32 at the start of the file, creating the
		/// Sync folder if it is missing. OpenOrCreate keeps an existing file and overwrites its
		/// first four bytes. Returns false when the path cannot be resolved or any I/O step throws.
		/// </summary>
		public static bool writeTcpConnectionFile(int portID)
		{
			string connectionFilePath = getRalneRioSyncPath(true);
			if (connectionFilePath == null) return false;
			FileStream fileStream = null;
			BinaryWriter binaryWriter = null;
			try
			{
				fileStream = new FileStream(connectionFilePath, FileMode.OpenOrCreate, FileAccess.Write);
				binaryWriter = new BinaryWriter(fileStream);
				binaryWriter.Write(portID);
			}
			catch { return false; }
			finally
			{
				// Closing the writer also closes the stream; a second Close on a stream is
				// allowed.
				if (binaryWriter != null) binaryWriter.Close();
				if (fileStream != null) fileStream.Close();
			}
			return true;
		}

		/// <summary>
		/// Returns -1 when the folder or file is missing, or when reading fails. For example, a
		/// file shorter than four bytes makes ReadInt32 throw EndOfStreamException, and portID
		/// stays -1. The -1 written by createGenericConnectionFile reads back identically, so
		/// connectionFileIsPresent is the way to tell a marker file from no file.
		/// </summary>
		public static int readTcpConnectionFile()
		{
			string connectionFilePath = getRalneRioSyncPath(false);
			if (connectionFilePath == null) return -1;
			if (!File.Exists(connectionFilePath))	return -1;
			int portID = -1;
			FileStream fileStream = null;
			BinaryReader binaryReader = null;
			try
			{
				fileStream = new FileStream(connectionFilePath, FileMode.Open,FileAccess.Read);
				binaryReader = new BinaryReader(fileStream);
				portID = binaryReader.ReadInt32();
			}
			catch { }
			finally
			{
				if (binaryReader != null) binaryReader.Close();
				if (fileStream != null) fileStream.Close();
			}
			return portID;
		}

		//delete the file
		public static void deleteConnectionFile()
		{
			string connectionFilePath = getRalneRioSyncPath(false);
			if (connectionFilePath == null) return;
			if (!File.Exists(connectionFilePath))
				return;
			// Failures such as a locked file or missing permission are swallowed, so the file can
			// remain after this call.
			try
			{
				File.Delete(connectionFilePath);
			}
			catch { }
		}

		public void createGenericConnectionFile()
		{
			// Writes -1 as the port, producing a file that connectionFileIsPresent reports as
			// present and readTcpConnectionFile returns as -1.
			writeTcpConnectionFile(-1);
		}

		public static bool connectionFileIsPresent()
		{
			string connectionFilePath = getRalneRioSyncPath(false);
			if (connectionFilePath == null) return false;
			return File.Exists(connectionFilePath);
		}

		//a function that we use for both reading and writing the connection file
		internal static string getRalneRioSyncPath(bool createDirectoryIfNecessary)
		{
			// Builds the path as folder + SYNC_PATH + SYNC_FILE. The folder is the OverridePath
			// value under the current-user subkey, or DEFAULT_OVERRIDE_PATH when the key or value
			// is absent. With no key, the result is DEFAULT_OVERRIDE_PATH followed by the Sync
			// folder and file names.
			try
			{
				RegistryKey colorProcessingKey = Registry.CurrentUser.OpenSubKey(RALNERIO_COLORPROCESSING_SUBKEY);
				// The value is cast to string, so a registry value of another type throws, and the
				// catch turns that into null.
				string syncPath = colorProcessingKey == null ? DEFAULT_OVERRIDE_PATH : (string)colorProcessingKey.GetValue(OVERRIDE_PATH_VALUE, DEFAULT_OVERRIDE_PATH);
				colorProcessingKey?.Close();
				syncPath += SYNC_PATH;
				// Only the folder is checked here, not the file. With createDirectoryIfNecessary
				// false, a missing folder yields null, which every reader treats as no file.
				if (!Directory.Exists(syncPath))
				{
					if (createDirectoryIfNecessary)
						Directory.CreateDirectory(syncPath);
					else return null;
				}
				syncPath += SYNC_FILE;
				return syncPath;
			}
			catch
			{
				return null;
			}
		}

		public static string getRalneRioSyncURI()
		{
			return COM_SERVER_URI;
		}

		private const string RALNERIO_COLORPROCESSING_SUBKEY = @"SOFTWARE\RalneRio\ColorProcessing";
		private const string OVERRIDE_PATH_VALUE = "OverridePath";
		private const string DEFAULT_OVERRIDE_PATH = @"C:\Users\Public\RalneRio";
		private const string SYNC_PATH = @"\Sync";
		private const string SYNC_FILE = @"\RalneRioSync.dat";
		private const string COM_SERVER_URI = "RalneRioSyncURI";

	}

	/// <summary>
	/// Enum members take implicit values from 0 in declaration order. For example,
	/// DemosaicType.Smooth is 3 and ThreeDDisplayType.FreeView is 14, so reordering members changes
	/// their int values.
	/// </summary>
	public class RalneRioSyncEnumerations
	{
		public RalneRioSyncEnumerations()
		{
		}

		public enum ActiveMetadata
		{
			Orientation,
			WhiteBalance,
			Primaries,
			Looks,
			Framing,
			Flips,
			Tools,
			Overlay
		}

		public enum DemosaicType
		{
			Auto,
			Bilinear,
			Matrix5x5,
			Smooth,
			Detail1,
			Detail2,
			Detail3,
			SimpleSmooth,
			SimpleDetail1,
			SimpleDetail2
		}

		public enum ThreeDDisplayType
		{
			LeftEye,
			RightEye,
			AnaglyphRedCyan,
			AnaglyphRedCyanBW,
			AnaglyphOptimized,
			AnaglyphAmberBlue,
			AnaglyphAmberBlueBW,
			AnaglyphGreenMagenta,
			AnaglyphGreenMagentaBW,
			LineInterleaved,
			OnionSkin,
			Difference,
			OverUnder,
			SideBySide,
			FreeView
		}
	}
}
