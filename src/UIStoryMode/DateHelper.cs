/*
 * Turns calendar fields into one comparable count of seconds and formats stored date fields as
 * text. GetDate counts every month as 31 days and every year as 12 such months, so for valid dates
 * a later date gives a larger count, but counts are not true elapsed seconds. The DateTime and
 * current-time overloads feed GetDate. A year of -1 marks an unset date.
 */
using System;
using UnityEngine;

public class DateHelper : MonoBehaviour {

	public static long GetDate(int yyyy, int mm, int dd, int hh, int mi, int ss){
		long totalSeconds = 0 ;
		if (yyyy == -1) {
						totalSeconds = -1;
				} else {
						totalSeconds += ss;
						totalSeconds += (mi * 60) ;
						totalSeconds += (hh * 60 * 60 );
						totalSeconds += (dd * 24 * 60 * 60);
						totalSeconds += (mm * 31 * 24 * 60 * 60) ;
						// The long cast is needed because a four-digit year times 32140800
						// overflows int; the month term stays within int range.
						totalSeconds += ((long)yyyy * 12 * 31 * 24 * 60 * 60) ;			
				}
		return totalSeconds;
	}

		public static long GetDate(DateTime pidate){
				return GetDate(pidate.Year,pidate.Month,pidate.Day,pidate.Hour,pidate.Minute,pidate.Second);
		}

		public static long GetCurrentDate(){
				DateTime currentDate = System.DateTime.Now  ;
				return GetDate(currentDate.Year,currentDate.Month,currentDate.Day,currentDate.Hour,currentDate.Minute,currentDate.Second);;
		}

		public static string ToMonth(int Month){
			string Str_Month = string.Empty;
			// Months outside 1 to 12 fall through and yield an empty name.
			switch (Month) {
				case 1:
					Str_Month = "January";
					break;
				case 2:
					Str_Month = "February";
					break;
				case 3:
					Str_Month = "March";
					break;
				case 4:
					Str_Month = "April";
					break;
				case 5:
					Str_Month = "May";
					break;			
				case 6:
					Str_Month = "June";
					break;
				case 7:
					Str_Month = "July";
					break;
				case 8:
					Str_Month = "August";
					break;
				case 9:
					Str_Month = "September";
					break;
				case 10:
					Str_Month = "October";
					break;
				case 11:
					Str_Month = "November";
					break;
				case 12:
					Str_Month = "December";
					break;
			}
			return Str_Month;
		}

		public static string ToDisplay(int pivalue){
				// Pads single digits, so 7 becomes "07".
				if (pivalue < 10) {
						return "0" + pivalue.ToString ();
				}		
				return pivalue.ToString();
		}

		public static string ToStringDate(StoryModeInfo pistory){
				if (pistory.yyyy == -1) {
						return "--/--/----";
				}
				string returnString = string.Empty;
				// For example, 5 March 2021 09:04:00 gives "5 March 2021 at 09:04:00"; the day is
				// not padded.
				returnString = pistory.dd.ToString () + " " + ToMonth (pistory.mm) + " " + pistory.yyyy.ToString () + " at " + ToDisplay (pistory.hh) + ":" + ToDisplay (pistory.mi) + ":" + ToDisplay (pistory.ss);
				return returnString;  
		}

		public static string ToStringDate(int piyyyy,int pimm,int pidd,int pihh,int pimi,int piss){
				if (piyyyy == -1) {
						return "--/--/----";
				}
				string returnString = string.Empty;
				returnString = pidd.ToString () + " " + ToMonth (pimm) + " " + piyyyy.ToString() + " at " + ToDisplay (pihh) + ":" + ToDisplay (pimi) + ":" + ToDisplay (piss);
				return returnString;  
		}
}
