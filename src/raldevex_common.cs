/*
 * Static helpers shared across the app: character translation, Base64 conversion, bounds for
 * today's date, and lenient number parsing. They also check whether attached image files can be
 * uploaded, resolve file paths under App.mainDir, size list views, and keep a per-member "tips
 * toggled" flag in the cache database. Upload checks flow from canUpload_docfile_goalActivityList
 * through canUpload_docfileList to getFilenamePath_documents, getContentType_fromFileExtension and
 * checkFileExists. Most helpers catch exceptions and return an empty string, null, 0 or false
 * instead of throwing.
 */
using System;
using System.Text;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using GuerrillaNtp;

namespace CaltaVan
{
	public static class raldevex_common
	{
		#region STR_TR (custom)

		/// <summary>
		/// Each character position is replaced at most once, and the first match in tr_frm wins. So
		/// strtr("ab", "ab", "ba") gives "ba": 'a' at 0 becomes 'b' and is flagged, then 'b' at 1
		/// becomes 'a' while position 0 is skipped. tr_to must be at least as long as tr_frm
		/// wherever a match occurs, or indexing it throws.
		/// </summary>
		public static string raldevex_strtr( string source, String tr_frm, String tr_to )
		{
			char[] letters = source.ToCharArray();
			bool[] bln_replace = new bool[letters.Length];

			for ( int i = 0; i < letters.Length; i++ )
			{
				bln_replace[i] = false;
			}

			for ( int x = 0; x < tr_frm.Length; x++ )
			{
				for ( int j = 0; j < letters.Length; j++ )
				{
					if ( !bln_replace[j] && letters[j] == tr_frm[x] )
					{
						letters[j] = tr_to[x];
						bln_replace[j] = true;
					}
				}
			}

			return new string( letters );
		}

		#endregion
			
		/// <summary>
		/// Any failure, such as a null input, returns an empty string rather than throwing.
		/// </summary>
		public static string raldevex_base64_encode( string input )
		{
			try
			{
				byte[] textBytes = System.Text.Encoding.UTF8.GetBytes( input );
				return System.Convert.ToBase64String( textBytes );
			}
			catch ( Exception ex )
			{
				return string.Empty;
			}
		}

		public static string raldevex_bytes2string_base64_encode( byte[] input_bytes )
		{
			try
			{
				return System.Convert.ToBase64String( input_bytes );
			}
			catch ( Exception ex )
			{
				return string.Empty;
			}
		}

		public static string raldevex_base64_decode( string input_base64 )
		{
			try
			{
				byte[] base64EncodedBytes = System.Convert.FromBase64String( input_base64 );
				return System.Text.Encoding.UTF8.GetString( base64EncodedBytes );
			}
			catch ( Exception )
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns null, not an empty array, for input that is not valid Base64. Callers must check
		/// for null.
		/// </summary>
		public static byte[] raldevex_string2bytes_base64_decode( string input_base64 )
		{
			try
			{
				return System.Convert.FromBase64String( input_base64 );
			}
			catch ( Exception )
			{
				return null;
			}
		}

		/// <summary>
		/// Together with getCurrentDate_timeMin, this gives whole-second bounds of today in local
		/// time, for range filters.
		/// </summary>
		public static DateTime getCurrentDate_timeMax()
		{
			DateTime dtg_today = DateTime.Now;
			return new DateTime( dtg_today.Year, dtg_today.Month, dtg_today.Day, 23, 59, 59 );
		}

		public static DateTime getCurrentDate_timeMin()
		{
			DateTime dtg_today = DateTime.Now;
			return new DateTime( dtg_today.Year, dtg_today.Month, dtg_today.Day, 0, 0, 0 );
		}

		/// <summary>
		/// Tries ever shorter prefixes until one parses. For "12.5kg", "12.5kg" and "12.5k" fail
		/// and "12.5" gives 12.5. If no prefix parses, including the empty one, or the input is
		/// null, the result is 0. Parsing follows the current culture.
		/// </summary>
		public static Double extractDoubleFromString( string inString )
		{
			try
			{
				int nDblStep = inString.Length;
				double dbl_result;
				for ( ; nDblStep >= 0; nDblStep-- )
				{
					if ( Double.TryParse( inString.Substring( 0, nDblStep ), out dbl_result ) )
					{
						return dbl_result;
					}
				}
			}
			catch ( Exception ex )
			{
			}

			return 0;
		}

		/// <summary>
		/// Unlike extractDoubleFromString, the whole string must parse. Null or any non-numeric
		/// text gives 0, which cannot be told apart from a real zero.
		/// </summary>
		public static Double getDoubleFromString( string inString )
		{
			try
			{
				double dbl_result;
				if ( Double.TryParse( inString, out dbl_result ) )
				{
					return dbl_result;
				}
			}
			catch ( Exception ex )
			{
			}

			return 0;
		}

		public static string getTitle_cycleType( string cycleType )
		{
			if ( string.IsNullOrEmpty( cycleType ) )
				return string.Empty;
			else if ( cycleType.Equals( raldevex_settings.CYCLETYPE_FULL ) )
				return raldevex_settings.CYCLETYPE_TITLE_FULL;
			else if ( cycleType.Equals( raldevex_settings.CYCLETYPE_REIN ) )
				return raldevex_settings.CYCLETYPE_TITLE_REIN;
			else
				return string.Empty;

		}

		#region FILE HELPERS (Xamarin)

		/// <summary>
		/// A null or empty list counts as uploadable, because nothing blocks it. Otherwise every
		/// file needs a supported image extension and an existing local file, and the first one
		/// that fails returns false.
		/// </summary>
		public static bool canUpload_docfileList( ObservableCollection<DocFile> files_list )
		{
			// checks if a list has files, and whether NOT count is 0
			if ( files_list == null || files_list.Count() < 1 )
				return true;

			foreach ( DocFile docfile in files_list )
			{
				string path_filename = raldevex_common.getFilenamePath_documents( docfile.local_FileName );

				// check content type
				if ( string.IsNullOrEmpty( raldevex_common.getContentType_fromFileExtension( docfile.local_FileName ) ) )
					return false;

				// check if upload file exists
				if ( !checkFileExists( path_filename ) )
					return false;
			}

			return true;
		}


		/// <summary>
		/// Loads the DocFile rows stored under each activity's id and applies the per-file check.
		/// One failing activity makes the whole list non-uploadable.
		/// </summary>
		public static bool canUpload_docfile_goalActivityList( ObservableCollection<GoalActivity> goalActivity_list )
		{
			// checks if a goalActivity_list has files, and whether NOT count is 0
			if ( goalActivity_list == null || goalActivity_list.Count() < 1 )
				return true;

			foreach ( GoalActivity subgoal_item in goalActivity_list )
			{
				// get list of datacache_fileupload_subgoal, using subgoal id
				List<DocFile> upload_files_list = App.DatabaseFile.GetItems_ByParentId( subgoal_item.id ).ToList();
				ObservableCollection<DocFile> datacache_fileupload_subgoal = new ObservableCollection<DocFile>( upload_files_list );

				if ( !canUpload_docfileList( datacache_fileupload_subgoal ) )
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns null when the folder path is empty or DirectoryInfo rejects it.
		/// </summary>
		public static System.IO.DirectoryInfo getDirectoryInfo_documents()
		{
			System.IO.DirectoryInfo dir_info = null;

			try
			{
				string folder_path = getFolderPath_documents_crossPlatform();
				if ( string.IsNullOrEmpty( folder_path ) )
					return dir_info;

				return new DirectoryInfo( folder_path );
			}
			catch ( Exception ex )
			{
			}

			return dir_info;
		}

		public static bool checkFileExists( string PathFilename )
		{
			if ( string.IsNullOrEmpty( PathFilename ) )
				return false;

			try
			{
				if ( System.IO.File.Exists( PathFilename ) )
					return true;
				else
					return false;
			}
			catch ( Exception ex )
			{
			}

			return false;
		}

		/// <summary>
		/// On iOS a file may be in App.mainDir or in App.mainDocDir. The main location is
		/// preferred, and the main path is returned even when neither exists, so callers still need
		/// checkFileExists. A thrown exception, such as from a null Filename, gives an empty
		/// string.
		/// </summary>
		public static String getFilenamePath_documents( string Filename )
		{
			try
			{
				// look for file in main location, else look for backup location (for iOS) only
				string path_mainFilename = System.IO.Path.Combine( getFolderPath_documents_crossPlatform(), Filename );
				if ( App.deviceInfo_platform.Equals( DevicePlatform.iOS ) )
				{
					// iOS only:: check if file exists, in 2 directories
					string backup_path_mainFilename = System.IO.Path.Combine( App.mainDocDir, Filename );
					bool bln_mainFile_exists = checkFileExists( path_mainFilename );
					bool bln_backup_mainFile_exists = checkFileExists( backup_path_mainFilename );

					if ( bln_mainFile_exists )
						return path_mainFilename;
					else if ( bln_backup_mainFile_exists && !bln_mainFile_exists )
						return backup_path_mainFilename;

					// return main, by default
					return path_mainFilename;
				}
				else
					return path_mainFilename;
			}
			catch ( Exception ex )
			{
			}

			return string.Empty;
		}

		public static string getFolderPath_documents_crossPlatform()
		{
			string result = App.mainDir;
			return result;
		}

		public static string getFolderPath_personal_crossPlatform()
		{
			string result = App.mainDir;
			return result;
		}

		public static string getPath_filename_crossPlatform( string filename )
		{
			if ( string.IsNullOrEmpty( filename ) )
				return string.Empty;

			var path = Path.Combine( App.mainDir, filename );
			return path;
		}

		/// <summary>
		/// Splits on both kinds of separator, so "a/b\\c.png" gives "c.png". A trailing separator
		/// gives an empty string.
		/// </summary>
		public static string getFilename_fromPath( string path )
		{
			char[] sep_slash = { '\\', '/' };
			var arr_path = path.Split( sep_slash );
			int arr_count = arr_path.Length;
			return arr_path[arr_count - 1];
		}

		/// <summary>
		/// The extension is matched case-insensitively, and only JPEG, GIF and PNG are recognised.
		/// Anything else returns null, which canUpload_docfileList treats as not uploadable.
		/// </summary>
		public static string getContentType_fromFileExtension( string fileName )
		{
			string extension = Path.GetExtension( fileName );
			if ( string.IsNullOrEmpty( extension ) )
				return null;

			switch ( extension.ToLower() )
			{
				case ".jpg":
				case ".jpeg":
					return "image/jpeg";
				case ".gif":
					return "image/gif";
				case ".png":
					return "image/png";
			}

			return null;
		}

		public static void adjust_listview_height( ListView listView, int listview_count, int min_listview_count )
		{
			try
			{
				// A count below the minimum leaves the current HeightRequest unchanged.
				if ( listView == null || listview_count < 0 || min_listview_count < 0 || listview_count < min_listview_count )
					return;

				int rowHeight = listView.RowHeight;
				// Adds one unit per gap between rows: 3 rows of height 40 give 120 + 2 = 122. A
				// count of 0 collapses the view to height 0.
				double desiredHeight = listview_count > 0 ? ( ( listview_count * rowHeight ) + ( listview_count - 1 ) ) : 0;
				listView.HeightRequest = desiredHeight;
			}
			catch ( Exception ex )
			{
				// DO NOT display any errors
			}
		}

		#endregion

		#region RaldevexCache  (HomePage_ToggledTips)

		/// <summary>
		/// The flag is read only for the signed-in employee's own MemberNo, and only the exact
		/// string "True" counts as true. Other members, missing or unmatched values, and exceptions
		/// (a null MemberNo while someone is signed in) all fall back to DEFAULT_ISTOGGLED_TIPS.
		/// </summary>
		public static bool get_cache_isToggled_tips( string MemberNo )
		{
			try
			{
				if ( raldevex_auth.CurrentEmployee != null && !string.IsNullOrEmpty( raldevex_auth.CurrentEmployee.MemberNo ) && MemberNo.Equals( raldevex_auth.CurrentEmployee.MemberNo ) )
				{
					RaldevexCache cacheItem = App.DatabaseRaldevexCache.GetItem_byCachkeyMemberNo( raldevex_settings.CACHE_ISTOGGLED_TIPS_KEY, MemberNo );
					if ( cacheItem != null && !string.IsNullOrEmpty( cacheItem.Cache_value ) )
					{
						return ( cacheItem.Cache_value.Equals( bool.TrueString ) ? true : false );
					}
				}
			}
			catch ( Exception ex )
			{
			}

			// ignore exception, and return default
			return raldevex_settings.DEFAULT_ISTOGGLED_TIPS;
		}

		/// <summary>
		/// Only the exact strings "True" or "False" are stored, keyed by the cache key and
		/// MemberNo, for the signed-in member. Returns SaveItem's status, or 0 when the input is
		/// rejected or an exception occurs.
		/// </summary>
		public static int set_cache_isToggled_tips( string MemberNo, string isToggled_tips_str )
		{
			try
			{
				if ( raldevex_auth.CurrentEmployee != null && !string.IsNullOrEmpty( raldevex_auth.CurrentEmployee.MemberNo ) && MemberNo.Equals( raldevex_auth.CurrentEmployee.MemberNo ) )
				{
					if ( isToggled_tips_str.Equals( bool.TrueString ) || isToggled_tips_str.Equals( bool.FalseString ) )
					{
						RaldevexCache cacheItem = new RaldevexCache();
						cacheItem.Cache_key = raldevex_settings.CACHE_ISTOGGLED_TIPS_KEY;
						cacheItem.MemberNo = MemberNo;
						cacheItem.Cache_value = isToggled_tips_str;
						int dbStatus = App.DatabaseRaldevexCache.SaveItem( cacheItem );
						return dbStatus;
					}
				}
			}
			catch ( Exception ex )
			{
			}

			// ignore exception
			return 0;
		}

		#endregion
	}
}
