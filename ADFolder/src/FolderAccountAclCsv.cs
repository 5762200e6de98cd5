/*
 * Exports a folder's account permissions to CSV with a header set chosen by the flags; unlike the
 * account-based exports, it also passes the bRcc flag to the base.
 */
using static ADFolder.ADFolderStore;

namespace ADFolder
{
	internal class FolderAccountAclCsv : CsvViewBase
	{
		public FolderAccountAclCsv(string sFolderPath, bool bExpand, bool bCompax, bool bRcc)
			: base(sFolderPath, bExpand, bCompax, bRcc)
		{
		}
		public override string sHeader
		{
			get
			{
				if (_bExpand)
				{
					if (_bCompax)
					{
						return "\"フォルダ\",\"アカウント\",\"名称\",\"権限\"";
					}
					else
					{
						return "\"フォルダ\",\"アカウント\",\"名称\",\"所属\",\"拒否\",\"権限\",\"補足\"";
					}
				}
				else
				{
					return "\"フォルダ\",\"アカウント\",\"名称\",\"拒否\",\"権限\",\"補足\"";
				}
			}
		}
		public override string sSql
		{
			get
			{
				// The query text depends on bRcc as well as the path and the two flags.
				return StoreDataCsv.FolderAccountAclCsv(ref this._sPath, this._bExpand, this._bCompax, this._bRcc);
			}
		}
	}
}
