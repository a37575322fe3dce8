using UnityEngine;

namespace Model.Machine
{
	/// <summary>
	/// Builds paylineGroup and paylineCount: either every path of one row per column, or the fixed
	/// table that is passed in.
	/// </summary>
	public class PaylineConfigurator : SlotMachineBase
	{

		private int currentPaylineIndex = 0;

		public PaylineConfigurator(bool hasAllPaylines, int[,] tempPaylineGroup)
		{

			if (hasAllPaylines)
			{
				// One payline for each row choice in each column. Example: 3 rows and 5 columns
				// give 3^5 = 243 paylines.
				paylineCount = (int)Mathf.Pow(rowCount, columnCount);
				int[,] paylineInfo = new int[paylineCount, columnCount];
				AllPayline(0, ref paylineInfo);
				paylineGroup = paylineInfo;

				// With all paylines, only the left tree is rebuilt; the right tree is left as it
				// was.
				if (leftSuffixTree == null) // a data structure to store Tree Nodes
				{
					leftSuffixTree = new BetterList<TreeNode>();
				}
				leftSuffixTree.Clear();
				CreateForwardSuffixTree(paylineInfo);
			}
			else
			{
				// Fixed paylines use neither tree, so both are cleared to null.
				leftSuffixTree = null;
				rightSuffixTree = null;
				FixedPayline(tempPaylineGroup);
			}
		}

		public void AllPayline(int columnUpto, ref int[,] paylineInfo)
		{
			currentPaylineIndex = 0;
			GetAllCombination(0, ref paylineInfo);
		}

		/// <summary>
		/// Depth-first walk that writes grid index rowCount*column+row. Each time a payline is
		/// completed, its prefix is copied into the next row so the deeper columns only overwrite
		/// their own cells.
		/// </summary>
		private void GetAllCombination(int column, ref int[,] tempPaylineGroup)
		{
			for (int row = 0; row < rowCount; row++)  // loop through all the rows
			{
				tempPaylineGroup[currentPaylineIndex, column] = rowCount * column + row; // recording the payline combination
				if (column == columnCount - 1) // at the last column of payline
				{
					currentPaylineIndex++; // add another payline
					// The clamp keeps the last completion inside the array; the final payline's
					// prefix is then copied onto itself.
					currentPaylineIndex = Mathf.Clamp(currentPaylineIndex, 0, tempPaylineGroup.GetLength(0) - 1);
					for (int i = 0; i < column; i++)
					{
						tempPaylineGroup[currentPaylineIndex, i] = tempPaylineGroup[currentPaylineIndex - 1, i]; // assigning combination
					}
				}

				if (column < columnCount - 1)
				{
					GetAllCombination(column + 1, ref tempPaylineGroup); // get the payline index for next reel unless reach last 
				}
			}
		}

		public void FixedPayline(int[,] tempPaylineGroup)
		{
			paylineGroup = tempPaylineGroup;
			paylineCount = paylineGroup.GetLength(0);
		}

		/// <summary>
		/// Builds a prefix tree over paylines, column 0 first. Node 0 is the root, and each child
		/// holds one grid index and the paylines that share the path to it.
		/// </summary>
		public void CreateForwardSuffixTree(int[,] tempPaylineGroup) // here payline combination has passed 
		{
			TreeNode rootNode = new TreeNode(-1, -1);
			leftSuffixTree.Add(rootNode);

			// making propper order for left forward payline 
			for (int paylineIndex = 0; paylineIndex < tempPaylineGroup.GetLength(0); paylineIndex++) // loop through each payline and repeat and if the paylines are same the two are attached until the paylines are not same
			{
				int sourceIndex = 0;
				for (int columnIndex = 0; columnIndex < SlotMachineBase.columnCount; columnIndex++)
				{
					int[] childs = leftSuffixTree[sourceIndex].GetChilds();
					if (childs == null || childs.Length == 0) // if child does not exist create one
					{
						TreeNode node = new TreeNode(-1, tempPaylineGroup[paylineIndex, columnIndex]);
						node.AddPayline(paylineIndex);
						leftSuffixTree.Add(node);
						// Children are stored as list indices, so nodes must only ever be
						// appended, never removed or reordered.
						leftSuffixTree[sourceIndex].AddChild(leftSuffixTree.Count - 1);
						sourceIndex = leftSuffixTree.Count - 1;
					}
					else
					{
						int i = 0;
						for (i = 0; i < childs.Length; i++)
						{
							if (leftSuffixTree[childs[i]].reelIndex == tempPaylineGroup[paylineIndex, columnIndex]) // if the value of reel index are same in both payline attached to the same child node
							{
								sourceIndex = childs[i];
								leftSuffixTree[childs[i]].AddPayline(paylineIndex);
								break;
							}
						}
						if (i == childs.Length) // if no more new element is presented in new payline create a new child node and set as parent node
						{
							TreeNode node = new TreeNode(-1, tempPaylineGroup[paylineIndex, columnIndex]);
							node.AddPayline(paylineIndex);
							leftSuffixTree.Add(node);
							leftSuffixTree[sourceIndex].AddChild(leftSuffixTree.Count - 1);
							sourceIndex = leftSuffixTree.Count - 1;
						}
					}
				}
			}
		}
		/// <summary>
		/// Same as the forward tree but walks each payline from the last column back.
		/// rightSuffixTree must already be non-null.
		/// </summary>
		public void CreateReverseSuffixTree(int[,] tempPaylineGroup) // here payline combination has passed 
		{
			TreeNode rootNode = new TreeNode(-1, -1);
			rightSuffixTree.Add(rootNode);

			// making propper order for right reverse payline 
			for (int paylineIndex = 0; paylineIndex < tempPaylineGroup.GetLength(0); paylineIndex++) // loop through each payline and repeat and if the paylines are same the two are attached until the paylines are not same
			{
				int sourceIndex = 0;
				for (int columnIndex = SlotMachineBase.columnCount - 1; columnIndex >= 0; columnIndex--)
				{
					int[] childs = rightSuffixTree[sourceIndex].GetChilds();
					if (childs == null || childs.Length == 0) // if child does not exist create one
					{
						TreeNode node = new TreeNode(-1, tempPaylineGroup[paylineIndex, columnIndex]);
						node.AddPayline(paylineIndex);
						rightSuffixTree.Add(node);
						rightSuffixTree[sourceIndex].AddChild(rightSuffixTree.Count - 1);
						sourceIndex = rightSuffixTree.Count - 1;
					}
					else
					{
						int i = 0;
						for (i = 0; i < childs.Length; i++)
						{
							if (rightSuffixTree[childs[i]].reelIndex == tempPaylineGroup[paylineIndex, columnIndex])  // if the value of reel index are same in both payline attached to the same child node
							{
								sourceIndex = childs[i];
								rightSuffixTree[childs[i]].AddPayline(paylineIndex);
								break;
							}
						}
						if (i == childs.Length)  // if no more new element is presented in new payline create a new child node and set as parent node
						{
							TreeNode node = new TreeNode(-1, tempPaylineGroup[paylineIndex, columnIndex]);
							node.AddPayline(paylineIndex);
							rightSuffixTree.Add(node);
							rightSuffixTree[sourceIndex].AddChild(rightSuffixTree.Count - 1);
							sourceIndex = rightSuffixTree.Count - 1;
						}
					}
				}
			}
		}
	}
	[System.Serializable]
	public class TreeNode  // enables the input of classes inside another class , and records their value in the Unity editor.
	{
		public int value;
		public int reelIndex;
		/// <summary>
		/// Indices into the owning tree's list, not node references, which keeps the node
		/// serializable.
		/// </summary>
		public BetterList<int> paylinesCovered = new BetterList<int>();
		public BetterList<int> childNodePointer = new BetterList<int>();

		public TreeNode(int val, int index)
		{
			value = val;
			reelIndex = index;
		}

		public void AddPayline(int val)
		{
			paylinesCovered.NewAdd(val);
		}

		public void AddChild(int val)
		{
			childNodePointer.NewAdd(val);
		}

		public int[] GetChilds()
		{
			return childNodePointer.ToArray();
		}

	}
}
