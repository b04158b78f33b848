/*
 * Holds the date and time helpers: the format patterns used around the app, an "x ago" formatter,
 * and a clock corrected by NTP. get_accurateDatetimeUTC asks get_ntpCorrectionOffset for an offset
 * and adds it to the device clock. The offset is cached in instance fields, so each
 * raldevex_datetime instance queries the time servers at most once unless a recheck is forced with
 * isCheckNTP. FormFile is a plain holder for a file's name, content type, path and stream.
 */
using System;
using System.Threading;
using System.IO;
using Xamarin.Forms;
using Xamarin.Essentials;
using Newtonsoft.Json;
using GuerrillaNtp;

namespace CaltaVan
{
	public class raldevex_datetime
	{
		#region raldevex_datetime ( sync date format )

		/// <summary>
		/// Appending this to a four-digit year gives midnight on January 1st of that year, in the
		/// form of datetimePattern.
		/// </summary>
		public const string sync_partialDate_monthDayTime = "-01-01 00:00:00";

		#endregion End: raldevex_datetime ( sync date format )

		#region NTP Time ( Cross Platform )

		/// <summary>
		/// Device time when get_accurateDatetimeUTC was last called, kept alongside the corrected
		/// values.
		/// </summary>
		private DateTime device_checkedDateTime;
		private DateTime? accurateDateTime_local;
		private DateTime? accurateDateTimeUTC;
		private DateTime? ntp_referenceDatetime;
		private TimeSpan? ntp_correctionOffset;
		/// <summary>
		/// Set only after a successful query. While offline, it decides whether the last known
		/// offset is kept or cleared.
		/// </summary>
		private bool hasCheckedNTP;

		public raldevex_datetime()
		{
			hasCheckedNTP = false;
			accurateDateTime_local = null;
			accurateDateTimeUTC = null;
			ntp_referenceDatetime = null;
			ntp_correctionOffset = null;
		}

		public TimeSpan getTimespan_elapsed( DateTime datetime )
		{
			DateTime dtg_now = DateTime.Now;
			TimeSpan ts_time = dtg_now.Subtract( datetime );
			return ts_time;
		}

		public static readonly String get_elapsedFormatted_suffix = " ago";

		/// <summary>
		/// Only the largest non-zero unit is reported, with no rounding: 1 day 23 hours gives "1
		/// days ago", and 59 seconds gives "59 seconds ago". For a future datetime every part is
		/// negative, so the seconds branch returns a negative count.
		/// </summary>
		public string get_elapsedFormatted( DateTime datetime )
		{
			TimeSpan ts_time = getTimespan_elapsed( datetime );
			if ( ts_time.Days > 0 )
			{
				return ts_time.Days + " days" + get_elapsedFormatted_suffix;
			}
			else if ( ts_time.Hours > 0 )
			{
				return ts_time.Hours + " hours" + get_elapsedFormatted_suffix;
			}
			else if ( ts_time.Minutes > 0 )
			{
				return ts_time.Minutes + " minutes" + get_elapsedFormatted_suffix;
			}
			else
			{
				return ts_time.Seconds + " seconds" + get_elapsedFormatted_suffix;
			}
		}

		/// <summary>
		/// Servers are tried in this order and the first one that answers wins. Each attempt waits
		/// up to 4 seconds, so with all 8 failing a call can wait about 32 seconds.
		/// </summary>
		public static string[] ntp_timeservers =
		{
			"north-america.pool.ntp.org",
			"pool.ntp.org",
			"europe.pool.ntp.org",
			// add extra time servers
			"south-america.pool.ntp.org",
			"asia.pool.ntp.org",
			"oceania.pool.ntp.org",
			"africa.pool.ntp.org",
			"time.nist.gov"
		};

		/// <summary>
		/// Returns the cached offset unless isCheckNTP forces a new query. When online, the first
		/// server to answer sets the offset and the reference time. If every server fails, both are
		/// cleared to null. When offline, a value from an earlier success is kept, and is cleared
		/// only if no query has ever succeeded.
		/// </summary>
		private TimeSpan? get_ntpCorrectionOffset( bool isCheckNTP = false )
		{
			if ( ntp_correctionOffset != null )
			{
				if ( isCheckNTP == false )
				{
					return ntp_correctionOffset;
				}
			}

			bool isConnected = App.connectivity_is_connected;
			if ( isConnected )
			{
				if ( ( ntp_correctionOffset == null ) || ( isCheckNTP == true ) )
				{
					foreach ( string timeServer in ntp_timeservers )
					{
						try
						{
							using ( var client = new NtpClient( timeServer, 123 ) )
							{
								if ( client != null )
								{
									// Port 123 is the standard NTP port. The timeout limits how
									// long one unreachable server can hold up the loop.
									client.Timeout = TimeSpan.FromSeconds( 4 );
									NtpPacket np = client.Query();
									ntp_referenceDatetime = np.ReferenceTimestamp.Value;
									ntp_correctionOffset = np.CorrectionOffset;
									hasCheckedNTP = true;
									return ntp_correctionOffset;
								}
							}
						}
						catch ( Exception ex )
						{
						}
					}

					ntp_referenceDatetime = null;
					ntp_correctionOffset = null;
				}
			}
			else
			{
				if ( !hasCheckedNTP )
				{
					ntp_referenceDatetime = null;
					ntp_correctionOffset = null;
				}
			}

			return ntp_correctionOffset;
		}

		public DateTime? get_accurateDatetimeUTC( bool isCheckNTP = false )
		{
			device_checkedDateTime = DateTime.Now;

			TimeSpan? corrected_offset = get_ntpCorrectionOffset( isCheckNTP );
			if ( corrected_offset == null )
			{
				accurateDateTime_local = null;
				accurateDateTimeUTC = null;
				return accurateDateTimeUTC;
			}

			// With an offset of +2.5 s and a device UTC time of 12:00:00, the result is
			// 12:00:02.5.
			accurateDateTime_local = DateTime.Now +
										( corrected_offset == null ? null : corrected_offset );

			accurateDateTimeUTC = DateTime.UtcNow +
										( corrected_offset == null ? null : corrected_offset );

			return accurateDateTimeUTC;
		}

		#endregion

				
		/// <summary>
		/// datePattern is used with yearPattern and sync_partialDate_monthDayTime to build dates at
		/// full datetimePattern precision.
		/// </summary>
		public static readonly string datetimePattern = "yyyy-MM-dd HH:mm:ss";
		public static readonly string datePattern = "yyyy-MM-dd";
		public static readonly string longdatePattern = "MMMM dd, yyyy";
		public static readonly string yearPattern = "yyyy";
		/// <summary>
		/// Hour precision, so token dates built in the same hour produce the same string.
		/// </summary>
		public static readonly string requestToken_datePattern = "yyyyMMddHH";
	}


	public class FormFile
	{
		public string Name { get; set; }
		public string ContentType { get; set; }
		public string FilePath { get; set; }
		public Stream Stream { get; set; }
	}

}
