/*
 * Shows and hides per-column wild overlays on the reels by moving SymbolScript objects onto reel
 * positions and switching them active. showingExpanding records, per column, whether an overlay
 * counts as shown, and most Show/Hide methods check it first so repeated calls do nothing.
 * Positions come from ReelSpinningManager.visibleSymbolsPosition at index columnNumber * rowCount
 * + 1, offset 1 inside that column's block of rowCount entries. Start hides every overlay and
 * clears all flags, so it must run before any Show call.
 */
using UnityEngine;
using Model.Machine;

public class ExpandingWildAdditions : MonoBehaviour
{
	/// <summary>
	/// Per-column flag; Start sizes it to columnCount when it is empty and clears every entry.
	/// </summary>
	public bool[] showingExpanding;
	public SymbolScript[] expandingWilds;
	public SymbolScript[] stickyWild1;
	public SymbolScript[] stickyWild2;

	public void Start()
	{
		if(showingExpanding.Length == 0)
		{
			showingExpanding = new bool[SlotMachineBase.columnCount];
		}
		for(int i = 0; i < SlotMachineBase.columnCount; i++) 
		{
			showingExpanding[i] = false;
			// A column may have no expanding wild assigned, so null entries are skipped here, as
			// in ShowStickyWild and HideStickyWild.
			if(expandingWilds[i] != null)
				expandingWilds[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < stickyWild2.Length; i++) 
		{
			stickyWild2[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < stickyWild1.Length; i++) 
		{
			stickyWild1[i].gameObject.SetActive(false);
		}

	}

	public void ShowExpandingWild(int columnNumber)
	{
		if(showingExpanding[columnNumber]) return;

		int rowCount = SlotMachineBase.rowCount;
		showingExpanding[columnNumber] = true;
		
		// With rowCount 3, column 2 uses index 2 * 3 + 1 = 7.
		expandingWilds[columnNumber].thisTransform.position = ReelSpinningManager.visibleSymbolsPosition[columnNumber * rowCount + 1];
		expandingWilds[columnNumber].gameObject.SetActive(true);
		expandingWilds[columnNumber].ShowExpandingWild();
		
	}
	public void HideExpandingWild(int columnNumber)
	{
		if(!showingExpanding[columnNumber]) return;
		
		showingExpanding[columnNumber] = false;
		
		expandingWilds[columnNumber].gameObject.SetActive(false);
		expandingWilds[columnNumber].HideExpandingWild();
	}
	
	
	public void ShowStickyWild(int columnNumber)
	{
		if(expandingWilds[columnNumber] != null)
		{
			int rowCount = SlotMachineBase.rowCount;
			showingExpanding[columnNumber] = true;
			// Only x moves to the column; y and z keep the object's current values, and unlike
			// ShowExpandingWild no ShowExpandingWild animation is started on the symbol.
			Vector3 currentposition = expandingWilds[columnNumber].thisTransform.position;
			
			expandingWilds[columnNumber].thisTransform.position = new Vector3(ReelSpinningManager.visibleSymbolsPosition[columnNumber * rowCount + 1].x, currentposition.y, currentposition.z);
			expandingWilds[columnNumber].gameObject.SetActive(true);
		}
	}
	
	public void ShowGeisha(int columnNumber)
	{
		HideExpandingWild(columnNumber);
		int rowCount = SlotMachineBase.rowCount;
		showingExpanding[columnNumber] = true;
		// Picks the first inactive stickyWild1 object; if all are active the loop ends on the last
		// one, which is then moved and reused.
		int j = -1;
		for(int i = 0; i < stickyWild1.Length; i++) 
		{
			j = i;
			if(stickyWild1[i].gameObject.activeSelf == false) 
			{
				break;
			}
		}
		stickyWild1[j].thisTransform.position = ReelSpinningManager.visibleSymbolsPosition[columnNumber * rowCount + 1];
		stickyWild1[j].gameObject.SetActive(true);
		stickyWild1[j].ShowExpandingWild();
		
	}
	
	public void ShowSamurai(int columnNumber)
	{
		HideExpandingWild(columnNumber);
		int rowCount = SlotMachineBase.rowCount;
		showingExpanding[columnNumber] = true;
		// Same choice as ShowGeisha, over stickyWild2.
		int j = -1;
		for(int i = 0; i < stickyWild2.Length; i++) 
		{
			j = i;
			if(stickyWild2[i].gameObject.activeSelf == false) 
			{
				break;
			}
		}
		stickyWild2[j].thisTransform.position = ReelSpinningManager.visibleSymbolsPosition[columnNumber * rowCount + 1];
		stickyWild2[j].gameObject.SetActive(true);
		stickyWild2[j].ShowExpandingWild();
		
	}

	public void HideStickyExpandingWild(int columnNumber)
	{
		// Hides every active object in both sticky arrays, not only one tied to columnNumber; the
		// column flag only decides whether anything runs.
		if(!showingExpanding[columnNumber]) return;
		showingExpanding[columnNumber] = false;
		
		
		for(int i = 0; i < stickyWild2.Length; i++) 
		{
			if(stickyWild2[i].gameObject.activeSelf)
				stickyWild2[i].HideStickyExpandingWild();
		}
		for(int i = 0; i < stickyWild1.Length; i++) 
		{
			if(stickyWild1[i].gameObject.activeSelf)
				stickyWild1[i].HideStickyExpandingWild();
		}
	}
	
	public void HideStickyWild(int columnNumber)
	{
		if(expandingWilds[columnNumber] != null)
		{
			showingExpanding[columnNumber] = false;
			expandingWilds[columnNumber].gameObject.SetActive(false);
		}
	}
	
	public void HideAllExpandingWild()
	{
		
	}
	
}
