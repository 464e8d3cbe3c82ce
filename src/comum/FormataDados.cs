/*
 * Converts between DataRow column values, text typed in Brazilian formats, and nullable .NET
 * values. The DataRow readers test each named column for DBNull and then return null, false or an
 * empty string, depending on the method. The string parsers read forms such as "1.234,56",
 * "dd/MM/yyyy" dates and masked CPF, CNPJ or CEP codes into numbers. The renderers turn nullable
 * values back into text. Several methods come in pairs: getCnpjCpf removes a mask that
 * getStrCnpjCpf puts back. Every method is static and keeps no state.
 */
using System;
using System.Data;
using System.Text;

namespace fentera.comum
{
	public static class FormataDados
	{
		#region Get de DataTable
		/// <summary>
		/// A column name the row doesn't have makes the DataRow indexer throw; only DBNull becomes
		/// null.
		/// </summary>
		public static Int64? getDBInt64(DataRow dr, string campo)
		{
			Int64? result = null;
			if (dr[campo] != DBNull.Value)
			{
				result = Convert.ToInt64(dr[campo]);
			}
			return result;
		}

		public static int? getDBInt(DataRow dr, string campo)
		{
			int? result = null;
			if (dr[campo] != DBNull.Value)
			{
				result = Convert.ToInt32(dr[campo]);
			}
			return result;
		}

		public static double? getDBDouble(DataRow dr, string campo)
		{
			double? result = null;
			if (dr[campo] != DBNull.Value)
			{
				result = Convert.ToDouble(dr[campo]);
			}
			return result;
		}

		public static string getDBMoeda(DataRow dr, string campo)
		{
			string result = null;
			if (dr[campo] != DBNull.Value)
			{
				// No format provider is passed, so the group and decimal separators come from the
				// current culture, and the result is text rather than a number.
				result = String.Format("{0:#,###,###,##0.#0}", dr[campo], ",.");
			}
			return result;
		}

		/// <summary>
		/// DBNull gives false, so a null column can't be told apart from a stored false.
		/// </summary>
		public static bool getDBBoolean(DataRow dr, string campo)
		{
			bool result = false;
			if (dr[campo] != DBNull.Value)
			{
				result = Convert.ToBoolean(dr[campo]);
			}
			return result;
		}

		public static DateTime? getDBDate(DataRow dr, string campo)
		{
			DateTime? result = null;
			if (dr[campo] != DBNull.Value)
			{
				result = Convert.ToDateTime(dr[campo]);
				// Dates before 1753 count as absent, so a stored DateTime.MinValue (year 1) comes
				// back as null.
				if (result.Value.Year < 1753)
				{
					result = null;
				}
			}
			return result;
		}

		public static string getDBDateString(DataRow dr, string campo)
		{
			string result = "";
			if (dr[campo] != DBNull.Value)
			{
				DateTime varData = Convert.ToDateTime(dr[campo]);
				// Built field by field, so the output doesn't depend on the current culture; 5
				// March 2020 gives "05/03/2020". DBNull gives "" rather than null.
				result = varData.Day.ToString().PadLeft(2, '0') + "/" + varData.Month.ToString().PadLeft(2, '0') + "/" + varData.Year.ToString();
			}
			return result;
		}

		public static string getDateTimeString(DataRow dr, string campo)
		{
			string result = "";
			if (dr[campo] != DBNull.Value)
			{
				DateTime varData = Convert.ToDateTime(dr[campo]);
				// Uses the same date as getDBDateString, then adds a 24-hour time, e.g.
				// "05/03/2020 14:05:09".
				result = varData.Day.ToString().PadLeft(2, '0') + "/" + varData.Month.ToString().PadLeft(2, '0') + "/" + varData.Year.ToString() + " " +
					varData.Hour.ToString().PadLeft(2, '0') + ":" + varData.Minute.ToString().PadLeft(2, '0') + ":" + varData.Second.ToString().PadLeft(2, '0');
			}
			return result;
		}

		public static string getDBString(DataRow dr, string campo)
		{
			string result = null;
			if (dr[campo] != DBNull.Value)
			{
				// The ToString of a byte array is its type name, so this test finds binary columns
				// and decodes them with Encoding.Default.
				if (dr[campo].ToString() == "System.Byte[]")
				{
					result = System.Text.Encoding.Default.GetString((byte[])dr[campo]);
				}
				else
				{
					result = Convert.ToString(dr[campo]);
				}
			}
			return result;
		}

		public static bool getDBBool(DataRow dr, string campo)
		{
			bool result = false;
			if (dr[campo] != DBNull.Value)
			{
				// True only when the text is exactly "1"; a value whose text is "True" gives
				// false, unlike getDBBoolean.
				result = dr[campo].ToString() == "1";
			}
			return result;
		}

		public static string getDBCpfCnpj(DataRow dr, string campo)
		{
			string result = "";
			if ((dr[campo] != DBNull.Value) && (dr[campo].ToString() != ""))
			{
				// The digit count chooses the mask: under 12 digits uses 000.000.000-00, otherwise
				// 00.000.000/0000-00. The 0 placeholders restore lost leading zeros, so 1234567890
				// gives "012.345.678-90".
				if ((Convert.ToInt64(dr[campo]).ToString().Length) < 12)
				{
					result = String.Format("{0:000\\.000\\.000\\-00}", Convert.ToInt64(dr[campo]));
				}
				else
				{
					result = String.Format("{0:00\\.000\\.000\\/0000\\-00}", Convert.ToInt64(dr[campo]));
				}
			}
			return result;
		}

		public static string getDBCep(DataRow dr, string campo)
		{
			string result = "";
			if (dr[campo] != DBNull.Value)
			{
				string cep = dr[campo].ToString();
				// Restores leading zeros lost when the code was stored as a number: 1310100
				// becomes "01310100", then "01310-100".
				cep = cep.PadLeft(8, '0');
				result = cep.Substring(0, 5) + "-" + cep.Substring(5, 3);
			}
			return result;
		}

		#endregion

		#region Converter Id para Nullable

		public static Int64? getInt64(string valor)
		{
			Int64? result = null;
			if (valor != null && valor != "")
				return Convert.ToInt64(valor.Replace(".", ""));
			return result;
		}

		public static double? getDouble(string valor)
		{
			double? result = null;
			if (valor != null && valor != "" )
			{
                // Sets up a culture-independent format with "," as the decimal point and "." for
                // thousands, so "1.234,56" parses to 1234.56.
                System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                nfi.NumberDecimalSeparator = ",";
                nfi.NumberGroupSeparator = ".";
                nfi.NumberGroupSizes = new int[] { 3 };
                result = Convert.ToDouble(valor, nfi);
			}
			return result;
		}

		public static DateTime? getDate(string data)
		{
			DateTime? result = null;
			if (data == null || data == "")
				return result;

			System.Globalization.DateTimeFormatInfo ntfi = new System.Globalization.DateTimeFormatInfo();
			// With this pattern, "05/03/2020" reads as 5 March 2020, not May 3; null or "" returns
			// null before any parsing.
			ntfi.ShortDatePattern = "dd/MM/yyyy";

			result = Convert.ToDateTime(data, ntfi);
			return result;
		}

		public static Int64? getCnpjCpf(string CnpjCpf)
		{
			if (CnpjCpf == null || CnpjCpf == "")
				return null;

			// Removes the mask characters, so "12.345.678/0001-90" gives 12345678000190. Leading
			// zeros are lost here and put back by getStrCnpjCpf.
			return Convert.ToInt64(CnpjCpf.Replace("/", "").Replace(".", "").Replace("-", ""));
			
		}

		public static Int64? getCep(string Cep)
		{
			if (Cep == null || Cep == "")
				return null;

			// "01310-100" gives 1310100; getDBCep pads the dropped zero back when it reads a row.
			return Convert.ToInt64(Cep.Replace("-", ""));
		}
		#endregion

		#region Converter Nullable para Str
		public static string getStrInt64(Int64? valor)
		{
			if (valor == null)
				return null;
			// No provider is passed, so the separators follow the current culture, unlike
			// getStrDouble.
			return String.Format("{0:#,###,###,##0}", valor, ",.");
		}

		public static Int32? getInt(bool? valor)
		{
			if (valor == null)
				return null;
			// true maps to 1 and false to 0; null stays null.
			return (bool)valor ? 1 : 0;
		}

		public static string getStr(Int64? valor)
		{
			if (valor == null)
				return null;
			return valor.ToString();
		}

		public static string getStrDouble(double? valor, Int32 casas = 2)
		{
			if (valor == null)
				return null;
			// Brazilian style, as getDouble reads it back, e.g. 1234.5 gives "1.234,5".
			System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
			nfi.NumberDecimalSeparator = ",";
			nfi.NumberGroupSeparator = ".";
			// casas 0 and 1 have their own patterns; any other value, including 3 or a negative,
			// uses the two-place pattern. With casas 1, 1234.56 gives "1.234,6".
			if (casas == 0)
				return String.Format(nfi, "{0:#,###,###,##0}", valor, ",.");
			else if (casas == 1)
				return String.Format(nfi, "{0:#,###,###,##0.0}", valor, ",.");
			else
				return String.Format(nfi, "{0:#,###,###,##0.#0}", valor, ",.");
		}

		public static string getStrDate(DateTime? valor)
		{
			if (valor == null)
				return null;
			DateTime data = (DateTime)valor;
			return data.Day.ToString().PadLeft(2, '0') + "/" + data.Month.ToString().PadLeft(2, '0') + "/" + data.Year.ToString();
		}

		public static string getStrCnpjCpf(Int64? valor)
		{
			string result = "";
			if (valor != null)
			{
				// Uses the same mask choice as getDBCpfCnpj, but null gives "" rather than null.
				if ((valor.ToString().Length) < 12) 
				{
					result = String.Format("{0:000\\.000\\.000\\-00}", valor);
				}
				else
				{
					result = String.Format("{0:00\\.000\\.000\\/0000\\-00}", valor);
				}
			}
			return result;
		}

		#endregion
	}
}
