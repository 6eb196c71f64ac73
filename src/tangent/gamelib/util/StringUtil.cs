/*
 * Turns comma-separated text into an int array, dropping empty entries such as the middle one in
 * "1,,2".
 */
using System;

namespace tangent.gamelib.util
{
	public static class StringUtil
	{
		/// <summary>
		/// "0,1,-1" gives { 0, 1, -1 }; empty entries are skipped.
		/// </summary>
		public static int[] ConvertStrListToIntArray(string _strList)
		{
			string[] arrStrNumber = _strList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			int[] arrNumber = new int[arrStrNumber.Length];
			for (int i = 0; i < arrStrNumber.Length; ++i)
			{
				// A non-numeric entry throws FormatException, and a value outside the int range
				// throws OverflowException.
				arrNumber[i] = Convert.ToInt32(arrStrNumber[i]);
			}
			return arrNumber;
		}
	}
}
