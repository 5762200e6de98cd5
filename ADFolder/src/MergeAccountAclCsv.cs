/*
 * Exports a folder's merged folder-and-share permissions to CSV. The expanded, non-compact header
 * lists the folder membership and the share membership as separate columns.
 */
using static ADFolder.ADFolderStore;

namespace ADFolder
{
	internal class MergeAccountAclCsv : CsvViewBase
	{
		public MergeAccountAclCsv(string sFolderPath, bool bExpand, bool bCompax, bool bRcc)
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
						return "\"フォルダ\",\"アカウント\",\"名称\",\"フォルダ所属\",\"共有所属\",\"拒否\",\"権限\",\"補足\"";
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
				// bRcc passes to the store along with the path, which goes by ref.
				return StoreDataCsv.MergeAccountAclCsv(ref this._sPath, this._bExpand, this._bCompax, this._bRcc);
			}
		}
	}
}
