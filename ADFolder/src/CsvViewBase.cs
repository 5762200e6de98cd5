/*
 * Writes the result of a subclass's query to a user-chosen file as CSV. A subclass supplies the
 * SQL text with '$' placeholders and the header line. outCsv turns the placeholders into named
 * parameters filled from _sPath, runs the query, and writes each row with every field quoted.
 * Marker columns in the result pick a converter for the field that follows them.
 */
using System.Windows.Forms;
using System.Data.Common;

namespace ADFolder
{
	internal abstract class CsvViewBase
	{
		public abstract string sSql
		{
			get;
		}
		public abstract string sHeader
		{
			get;
		}

		public CsvViewBase()
		{
		}
		public CsvViewBase(string sPath, bool bExpand, bool bCompax)
		{
			this._sPath = sPath;
			this._bExpand = bExpand;
			this._bCompax = bCompax;
		}
		public CsvViewBase(string sPath, bool bExpand, bool bCompax, bool bRcc)
		{
			this._sPath = sPath;
			this._bExpand = bExpand;
			this._bCompax = bCompax;
			this._bRcc = bRcc;
		}
		public void outCsv(SaveFileDialog fDialog)
		{
			DbProviderFactory factory = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
			using (DbConnection conn = factory.CreateConnection())
			{
				conn.ConnectionString = ADFolderStore.ConnectionString;
				conn.Open();
				DbCommand cmd = conn.CreateCommand(); 

				// Each '$' becomes "@pN". "A=$ AND B=$" splits into three parts, the loop builds
				// "@p0A=@p1 AND B=@p2", and the prefix "@p0" is then cut off.
				string SQLstr = this.sSql;
				string sSqlText = "";
				string[] splstr = SQLstr.Split('$');
				for (int i = 0; i < splstr.Length; i++)
				{
					sSqlText += string.Format("@p{0}{1}", i, splstr[i]);
				}
				sSqlText = sSqlText.Substring("@p0".Length);
				cmd.CommandText = sSqlText;

				if (0 <= SQLstr.IndexOf("$"))
				{
					// The placeholder count decides the binding. One binds the whole path. Two
					// bind the third and fourth backslash-separated parts, so "\\srv\shr" gives
					// "srv" and "shr". Three bind the first three parts. Any other count binds
					// nothing.
					switch (splstr.Length - 1)
					{
						case 1:
							DbParameter p1 = cmd.CreateParameter();
							p1.ParameterName = "p1"; p1.Value = this._sPath;
							cmd.Parameters.Add(p1);
							break;
						case 2:
							string[] sPathParts2 = this._sPath.Split('\\');
							DbParameter p21 = cmd.CreateParameter();
							p21.ParameterName = "p1"; p21.Value = sPathParts2[2];
							cmd.Parameters.Add(p21);
							DbParameter p22 = cmd.CreateParameter();
							p22.ParameterName = "p2"; p22.Value = sPathParts2[3];
							cmd.Parameters.Add(p22);
							break;
						case 3:
							string[] sPathParts3 = this._sPath.Split('\\');
							DbParameter p31 = cmd.CreateParameter();
							p31.ParameterName = "p1"; p31.Value = sPathParts3[0];
							cmd.Parameters.Add(p31);
							DbParameter p32 = cmd.CreateParameter();
							p32.ParameterName = "p2"; p32.Value = sPathParts3[1];
							cmd.Parameters.Add(p32);
							DbParameter p33 = cmd.CreateParameter();
							p33.ParameterName = "p3"; p33.Value = sPathParts3[2];
							cmd.Parameters.Add(p33);
							break;
					}
				}

				System.IO.Stream newStream = null;
				System.IO.StreamWriter sw = null;
				try
				{
					// The query runs before the file is opened, so a query error leaves no file
					// created.
					this.dr = cmd.ExecuteReader();
					newStream = fDialog.OpenFile();
					// If OpenFile returns null, nothing is written and the reader is left for the
					// finally block to dispose.
					if (newStream != null)
					{
						string enc = Properties.Settings.Default.CsvEncoding;
						sw = new System.IO.StreamWriter(newStream, System.Text.Encoding.GetEncoding(enc));
						sw.WriteLine(sHeader);
						while (dr.Read())
						{
							string sCsv = "";
							int iSW = 0;
							for (int i = 0; i < dr.FieldCount; i++)
							{
								// A column whose value is one of these marker strings is not
								// written. It sets iSW so that the next column goes through the
								// matching converter, after which iSW returns to 0. For example,
								// the AceType marker followed by a value writes that value through
								// cnvSubAclCaclsType.
								if ("\\\\\\\\\\AccountName\\\\\\\\\\".Equals(dr[i].ToString()))
								{
									iSW = 1;
								}
								else if ("\\\\\\\\\\AceType\\\\\\\\\\".Equals(dr[i].ToString()))
								{
									iSW = 2;
								}
								else if ("\\\\\\\\\\AccessMask\\\\\\\\\\".Equals(dr[i].ToString()))
								{
									iSW = 3;
								}
								else if ("\\\\\\\\\\AceFlags\\\\\\\\\\".Equals(dr[i].ToString()))
								{
									iSW = 4;
								}
								else if ("\\\\\\\\\\ComplexAcls\\\\\\\\\\".Equals(dr[i].ToString()))
								{
									iSW = 5;
								}
								else
								{
									switch (iSW)
									{
										case (1) :
											sCsv = sCsv + ",\"" + fixAccountName(dr[i].ToString()) + "\"";
											break;
										case (2) :
											sCsv = sCsv + ",\"" + ADFolderUtil.cnvSubAclCaclsType(dr[i].ToString()) + "\"";
											break;
										case (3) :
											sCsv = sCsv + ",\"" + ADFolderUtil.cnvSubAclCaclsMask(dr[i].ToString()) + "\"";
											break;
										case (4) :
											sCsv = sCsv + ",\"" + ADFolderUtil.cnvSubAclCaclsFlags(dr[i].ToString()) + "\"";
											break;
										case (5) :
											sCsv = sCsv + ",\"" + ADFolderUtil.cnvComplexAcls(dr[i].ToString()) + "\"";
											break;
										default : 
											sCsv = sCsv + ",\"" + dr[i].ToString() + "\"";
											break;
									}
									iSW = 0;
								}
							}
							// Every field was written with a leading comma; Substring(1) drops the
							// first one.
							sw.WriteLine(sCsv.Substring(1));
						}
						sw.Close();
						newStream.Close();
						dr.Close();
					}
				}
				catch (DbException ex)
				{
					if (dr != null && !dr.IsClosed)
					{
						dr.Close();
					}
					// Database errors are wrapped in MyException with the original as the inner
					// exception; other errors are rethrown unchanged after the reader is closed.
					throw new MyException("データファイルが参照できません。", ex);
				}
				catch
				{
					if (dr != null && !dr.IsClosed)
					{
						dr.Close();
					}
					throw ;
				}
				finally
				{
					// A failure partway still closes the file, with what was written so far.
					if (sw != null)
					{
						sw.Dispose();
					}
					if (newStream != null)
					{
						newStream.Dispose();
					}
					if (dr != null)
					{
						dr.Dispose();
					}
					dr = null;
					cmd.Dispose();
					cmd = null;
				}
			}
		}
		/// <summary>
		/// The reader is a field, so the catch blocks and the finally block can close the one that
		/// outCsv opened; it is reset to null after each call.
		/// </summary>
		private DbDataReader dr;
		public string _sPath;
		public bool _bExpand;
		public bool _bCompax;
		public bool _bRcc;

		/// <summary>
		/// The value is split on backslashes and needs at least four parts. The second part is
		/// shown in parentheses unless it is empty, equals the first part or equals sDomainName,
		/// and the fourth part is used unless it is empty, in which case the third is. "A\B\n\"
		/// becomes "A\n(B)".
		/// </summary>
		private string fixAccountName(string accountName)
		{
			string[] sAccount = accountName.Split('\\');
			if (string.IsNullOrEmpty(sAccount[1]) || sAccount[0].Equals(sAccount[1]))
			{
				return sAccount[0] + "\\" + (string.IsNullOrEmpty(sAccount[3]) ? sAccount[2] : sAccount[3]);
			}
			else if (sAccount[1].Equals(ADFolderUtil.sDomainName))
			{
				return sAccount[1] + "\\" + (string.IsNullOrEmpty(sAccount[3]) ? sAccount[2] : sAccount[3]);
			}
			else
			{
				return sAccount[0] + "\\" + (string.IsNullOrEmpty(sAccount[3]) ? sAccount[2] : sAccount[3]) + "(" + sAccount[1] + ")";
			}
		}

	}
}
