/*
 * Owns a lazily created Grid and snaps or removes every IGridObject component under a given
 * parent, inactive ones included.
 */
using UnityEngine;

namespace PrisaLin
{
    public class GridRoot : MonoBehaviour
    {
	    public void SnapAllGridChildren(Component parent)
	    {	
		    var trans = parent.transform;
			var gridChildren = trans.GetComponentsInChildren<IGridObject>(true);
			System.Array.ForEach(gridChildren, c =>
			{
				if(c != null)
				{
				    // Each child is given this root's grid before SnapToGrid is called.
				    c.Grid = Grid;
				    c.SnapToGrid();
				}
		    });
	    }

	    public void RemoveAllGridChildren(Component parent)
	    {	
		    var trans = parent.transform;
			var gridChildren = trans.GetComponentsInChildren<IGridObject>(true);
			System.Array.ForEach(gridChildren, c =>
			{
				if(c != null)
				{
				    // Removal uses each child's current GridPos.
				    Grid.RemoveObject(c.GridPos, c);
				}
		    });
	    }
	
	    protected IGrid _grid;
	    public IGrid Grid
	    {
		    get
		    {
			    if(_grid == null)
			    {
				    // Created on first access.
				    _grid = new Grid();
			    }
			    return _grid;
		    }
	    }
    }
}
