/*
 * Shows message boxes and builds TreeView nodes. MsgBox reads a one-letter prefix on the message
 * to choose the buttons and icon. setTreeNodeAdd can put a placeholder child under a new node so
 * it shows an expander before its real children are loaded, and removeChildDummyNode later takes
 * that placeholder off.
 */
using System;
using System.Windows.Forms;

namespace ADFolder
{
	internal class ADFolderWinUtil
	{
		// ダイアログボックス
		public static DialogResult MsgBox(string sMessage)
		{
			MessageBoxIcon icon;
			// The first character picks the style and is dropped from the shown text, so "Eabc"
			// shows "abc" with the Hand icon; an empty message makes Substring throw here.
			switch (sMessage.Substring(0, 1))
			{
				// Only a "Q" prefix offers Yes and No, and its result tells the caller which was
				// pressed; every other prefix gets a single OK button.
				case "Q":
					return MessageBox.Show(sMessage.Substring(1), "ADFolder", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 0);
				case "I":
					icon = MessageBoxIcon.Asterisk; break;
				case "E":
					icon = MessageBoxIcon.Hand; break;
				case "W":
					icon = MessageBoxIcon.Exclamation; break;
				default:
					icon = MessageBoxIcon.Exclamation; break;
			}
			return MessageBox.Show(sMessage.Substring(1), "ADFolder", MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1, 0);
		}
		// TreeView AddNode
		public static void setTreeNodeAdd(TreeView oTreeCtl, TreeNode oParentNode, string sNodeKey, string sCaption, string[] asImages, bool bChild)
		{
			TreeNode oNode;
			if (oParentNode == null)
			{
				// asImages needs at least two entries: the image key for the normal state, then
				// the one for the selected state.
				oNode = oTreeCtl.Nodes.Add(sNodeKey, sCaption, asImages[0], asImages[1]);
			}
			else
			{
				oNode = oParentNode.Nodes.Add(sNodeKey, sCaption, asImages[0], asImages[1]);
			}
			if (bChild)
			{
				// This placeholder text must match the string removeChildDummyNode compares
				// against, or the placeholder is never removed.
				oNode = oNode.Nodes.Add(" dummy ");
			}
		}
		// TreeView Nonenode
		public static void setTreeNoneNode(TreeView oTreeCtl, TreeNode oParentNode)
		{
			if (oParentNode == null)
			{
				oTreeCtl.Nodes.Add(" データがありません ");
			}
			else
			{
				oParentNode.Nodes.Add(" データがありません ");
			}
		}
		//　TreeView Child remove
		public static bool removeChildDummyNode(TreeNode oNode)
		{
			// The node must have at least one child, since FirstNode is null otherwise; true tells
			// the caller the placeholder was found and its children still need loading.
			if (" dummy ".Equals(oNode.FirstNode.Text))
			{ 
				oNode.Nodes.Remove(oNode.FirstNode);
				return true;
			}
			return false;
		}

	}


}
