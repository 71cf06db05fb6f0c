/*
 * Wraps a native CSQLiteDB record, held in unmanaged memory, for the favorites database file. The
 * static FilePath is shared by all instances and is set on first construction to Favorites.db in a
 * folder under the user's application data, if nothing has set it before. Open and Close go
 * through Module1, and the record's handle, which is zero when closed, also indexes the shared
 * connection table. Dispose or the finalizer closes and frees the record.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BelsaTra.DataBase
{
	public partial class FavoriteStationsDb : AutoRip.FavoriteStationsDbInterface, IDisposable
	{
		public static string DefaultFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelsaTra", "Favorites.db");

		public unsafe FavoriteStationsDb()
		{
			if (null == FavoriteStationsDb.FilePath)
			{
				FavoriteStationsDb.FilePath = DefaultFilePath;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FavoriteStationsDb.FilePath)));
			// The handle is zeroed so IsOpen reports false until Open succeeds.
			this.dbSQLite = (CSQLiteDB*)Marshal.AllocHGlobal(sizeof(CSQLiteDB));
			this.dbSQLite->dbHandle = 0;
		}

		~FavoriteStationsDb()
		{
			this.Dispose(false);
		}

		internal unsafe Mono.Data.Sqlite.SqliteConnection Connection
		{
			get { return Module1.sqliteConnections[this.dbSQLite->dbHandle]; }
		}

		private unsafe void FinalizeInstance()
		{
			// Nulling the pointer makes any later call a no-op, so Dispose followed by the
			// finalizer frees the record only once.
			if (null != this.dbSQLite)
			{
				Module1.Close_CSQLiteDB(this.dbSQLite);
				Marshal.FreeHGlobal((IntPtr)this.dbSQLite);
				this.dbSQLite = null;
			}
		}

		private void DestroyInstance()
		{
			this.FinalizeInstance();
		}

		public static string FilePath
		{
			get
			{
				return FavoriteStationsDb.filePath;
			}
			set
			{
				FavoriteStationsDb.filePath = value;
			}
		}

		public static bool IsGood()
		{
			FileInfo fileInfo = null;
			bool result;
			Exception ex = null;
			FileStream fileStream = null;
			fileInfo = new FileInfo(FavoriteStationsDb.FilePath);
			// Returns true only when the file exists, is not empty and can be opened for read and
			// write with shared access. An open failure is traced and yields false.
			if (fileInfo.Exists && fileInfo.Length > 0L)
			{
				try
				{
					fileStream = fileInfo.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
					fileStream.Close();
					result = true;
					return result;
				}
				catch (Exception ex2)
				{
					ex = ex2;
					Trace.WriteLine(ex);
				}
			}
			result = false;
			return result;
		}

		public virtual unsafe void Open()
		{
			Module1.Open_CSQLiteDB(this.dbSQLite);
		}

		public virtual unsafe void Close()
		{
			Module1.Close_CSQLiteDB(this.dbSQLite);
		}

		public virtual unsafe bool IsOpen()
		{
			byte b;
			if (0 != this.dbSQLite->dbHandle)
			{
				b = 1;
			}
			else
			{
				b = 0;
			}
			return b != 0;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.DestroyInstance();
			}
			else
			{
				this.FinalizeInstance();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private unsafe CSQLiteDB* dbSQLite;

		private static string filePath;
	}
}
