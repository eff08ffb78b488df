using System.Linq;
using UnityEngine;

/// <summary>
/// The board as cells of the Grid: columns -2..1, rows -4..3. Pieces are found by their tag.
/// </summary>
public class Board
{
    float p;
    public Board(Grid grid)
    {
        p = grid.cellSize.x + grid.cellGap.x;
    }
    public GameObject Piece(int tag)
    {
        return GameObject.FindGameObjectWithTag(tag.ToString());
    }
    public Vector3Int Cell(int tag)
    {
        Vector3 pos = Piece(tag).transform.position;
        return new Vector3Int(Mathf.FloorToInt(pos.x / p), Mathf.FloorToInt(pos.y / p));
    }
    public bool Neighbours(int a, int b)
    {
        Vector3Int ca = Cell(a), cb = Cell(b);
        return Mathf.Abs(ca.x - cb.x) < 2 && Mathf.Abs(ca.y - cb.y) < 2;
    }
    // On the board and empty but for the pieces a and b, which move away.
    public bool Free(Vector3Int c, int a, int b)
    {
        return c.x >= -2 && c.x <= 1 && c.y >= -4 && c.y <= 3 && Enumerable.Range(1, 16).All(t => t == a || t == b || Cell(t) != c);
    }
    public Vector3Int Step(Vector3 angle, float length)
    {
        float a = angle.z * Mathf.Deg2Rad;
        return new Vector3Int((int)Mathf.Round(Mathf.Cos(a) * length / p), (int)Mathf.Round(Mathf.Sin(a) * length / p));
    }
    public void Move(int tag, int dx, int dy)
    {
        Piece(tag).transform.position += new Vector3(dx * p, dy * p, 0);
    }
    public Vector3 FindAngle(int a, int b)
    {
        Vector3 d = Piece(b).transform.position - Piece(a).transform.position;
        return new Vector3(0, 0, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
    }
}
