/*
 * Saves and restores one board snapshot: the grid positions of the red and blue charges, and the
 * chain of node objects linked through m_anchorGO from the red charge to the blue one.
 * RestoreRecordedGame relies on a prior RecordGame call that captured at least one node.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRecorder : MonoBehaviour {

	public Game m_gameScript;

	int m_blueRow;
	int m_blueCol;

	int m_redRow;
	int m_redCol;
	List<GameObject> m_listNodeGO = new List<GameObject>();

	/// <summary>
	/// Follows the chain from the red charge's anchor, adding each node in order, and stops at a
	/// node anchored to the blue charge or one with a null anchor; if the red charge's anchor is
	/// null, the list stays empty.
	/// </summary>
	public void RecordGame()
	{
		m_redRow = m_gameScript.m_redChargeScript.m_row;
		m_redCol = m_gameScript.m_redChargeScript.m_col;

		m_listNodeGO.Clear();
		GameObject tempGO = m_gameScript.m_redChargeScript.gameObject;
		GameObject anchorGO = m_gameScript.m_redChargeScript.m_anchorGO;
		Node tempNodeScript = null;
		while( anchorGO != null)
		{
			m_listNodeGO.Add( anchorGO );
			tempGO = anchorGO;
			tempNodeScript = tempGO.GetComponent<Node>();
			if( tempNodeScript.m_anchorGO == m_gameScript.m_blueChargeScript.gameObject )
			{
				anchorGO = null;
			}
			else
			{
				anchorGO = tempNodeScript.m_anchorGO;
			}
		}

		m_blueRow = m_gameScript.m_blueChargeScript.m_row;
		m_blueCol = m_gameScript.m_blueChargeScript.m_col;
	}

	public void RestoreRecordedGame()
	{
		m_gameScript.m_redChargeScript.SetRowColParams( new Charge.RowColParams( m_redRow, m_redCol, false ) );
		m_gameScript.m_redChargeScript.ResetCharge();
		m_gameScript.m_blueChargeScript.SetRowColParams( new Charge.RowColParams( m_blueRow, m_blueCol, false ) );
		m_gameScript.m_blueChargeScript.ResetCharge();


		// Rebuilds the links in recorded order. For nodes A, B and C, red goes to A, A to B, B to
		// C, and C to blue. An empty list makes this index access throw.
		GameObject anchorGO = m_listNodeGO[0];
		if( null != anchorGO )
		{
			m_gameScript.m_redChargeScript.m_anchorGO = anchorGO;
		}

		Node node;
		int count = m_listNodeGO.Count;
		if( count > 1 )
		{
			for( int iCtr = 0; iCtr < count - 1; iCtr++)
			{
				node = m_listNodeGO[iCtr].GetComponent<Node>();
				node.m_anchorGO = m_listNodeGO[iCtr + 1];
			}
			node = m_listNodeGO[count-1].GetComponent<Node>();
			node.m_anchorGO = m_gameScript.m_blueChargeScript.gameObject;
		}
		else
		{
			node = m_listNodeGO[0].GetComponent<Node>();
			node.m_anchorGO = m_gameScript.m_blueChargeScript.gameObject;
		}
		
		
		m_gameScript.SetStringColors();
	}


}
