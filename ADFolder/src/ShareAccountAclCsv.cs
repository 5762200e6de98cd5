/*
 * Exports a share's account permissions to CSV with a header set chosen by the expand and compact
 * flags. It passes bRcc to the base and to the store query.
 */
using static ADFolder.ADFolderStore;

namespace ADFolder
{
	internal class ShareAccountAclCsv : CsvViewBase
	{
		public ShareAccountAclCsv(string sSharePath, bool bExpand, bool bCompax, bool bRcc) : 
			base(sSharePath, bExpand, bCompax, bRcc)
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
						return "\"共有\",\"アカウント\",\"名称\",\"権限\"";
					}
					else
					{
						return "\"共有\",\"アカウント\",\"名称\",\"所属\",\"拒否\",\"権限\",\"補足\"";
					}
				}
				else
				{
					return "\"共有\",\"アカウント\",\"名称\",\"拒否\",\"権限\",\"補足\"";
				}
			}
		}
		public override string sSql
		{
			get
			{
				// _sPath goes by ref, so the store call can change the path that outCsv binds.
				return StoreDataCsv.ShareAccountAclCsv(ref this._sPath, this._bExpand, this._bCompax, this._bRcc);
			}
		}
	}
}
