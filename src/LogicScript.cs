/*
 * Turns two picked pieces and a dragged selector line into a move, plays it on the board, and
 * keeps an undo/redo history saved in PlayerPrefs. Update waits until go1 and go2 are both set. It
 * then converts the line's angle and length into a cell step and either commits the move or resets
 * the selection through Cancel. Entries in moves before done are played and the rest can be
 * redone. MoveGO replays the saved moves onto the board, so it needs Awake to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's rules on "Logic Grid". turn false: white (tags 9-16) to move. picked1 and picked2 are
/// piece tags, 0 for none. A move is {picked1, picked2, dx, dy} in cells; moves past done are undone
/// ones that Forward plays again. PlayerPrefs "Moves" keeps the played ones, "n" for none.
/// </summary>
public class LogicScript : MonoBehaviour
{
    public float maxlength;
    public GameObject pivot;
    public bool hovering;
    public bool moveReady;
    public bool go1;
    public bool go2;
    public bool changingturn;
    public bool turn;
    public int picked1;
    public int picked2;
    public Vector3 mousepos;
    public float dis;
    public Board board;
    /// <summary>
    /// Each entry is {picked1, picked2, dx, dy}, and done counts how many of them, from the start,
    /// are applied.
    /// </summary>
    List<int[]> moves = new List<int[]>();
    int done;
    GameObject pivot2;

    void Awake()
    {
        board = new Board(GetComponent<Grid>());
    }
    void Update()
    {
        mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (go1 && go2)
        {
            LineScript line = Line();
            Vector3Int s = board.Step(line.angle, line.length);
            // The move is cancelled if the step is zero or if either destination cell is taken by
            // anything other than the two moving pieces.
            if (s != new Vector3Int(0, 0) && board.Free(board.Cell(picked1) + s, picked1, picked2) && board.Free(board.Cell(picked2) + s, picked1, picked2))
            {
                int[] m = {picked1, picked2, s.x, s.y};
                Play(m, 1);
                // A new move drops any undone tail, so Redo can no longer reach it.
                moves.RemoveRange(done, moves.Count - done);
                moves.Add(m);
                done++;
                Save();
                Cancel();
                // Cancel has just re-enabled the mover's pieces. Disabling every piece keeps
                // anything from being picked during the half-second before ChangeTurn enables the
                // other side.
                for (int t = 1; t <= 16; t++)
                    Piece(t).enbled = false;
                changingturn = true;
                StartCoroutine(ChangeTurn());
            }
            else
            {
                Cancel();
            }
        }
    }
    IEnumerator ChangeTurn()
    {
        yield return new WaitForSeconds(.5f);
        changingturn = false;
        turn = !turn;
        Reactivate(!turn);
    }
    LineScript Line()
    {
        return GameObject.FindGameObjectWithTag("Selecter").transform.GetChild(0).GetComponent<LineScript>();
    }
    ButtonScript Piece(int tag)
    {
        return board.Piece(tag).GetComponent<ButtonScript>();
    }
    void Play(int[] m, int sign)
    {
        // A sign of -1 shifts both pieces back by the same offset, which is how Undo reverses a
        // move.
        board.Move(m[0], m[2] * sign, m[3] * sign);
        board.Move(m[1], m[2] * sign, m[3] * sign);
    }
    void Save()
    {
        // Only the played prefix is stored. For example, played moves {3,4,1,0} and {10,11,0,-1}
        // become "3,4,1,0;10,11,0,-1".
        PlayerPrefs.SetString("Moves", done == 0 ? "n" : string.Join(";", moves.Take(done).Select(m => string.Join(",", m))));
    }
    public void Reactivate(bool white)
    {
        for (int t = 1; t <= 16; t++)
        {
            // Tags 9-16 are enabled when white is true and tags 1-8 otherwise. Callers pass !turn.
            Piece(t).enbled = t > 8 == white;
            Piece(t).held = false;
        }
    }
    public void Disable1(int tag)
    {
        for (int t = 1; t <= 16; t++)
            Piece(t).enbled = t > 8 == !turn && board.Neighbours(tag, t);
    }
    public void Disable2()
    {
        for (int t = 1; t <= 16; t++)
            Piece(t).enbled = t == picked1 || t == picked2;
    }
    public GameObject CreatePivot(Vector3 pos)
    {
        GameObject p = Instantiate(pivot, pos, transform.rotation);
        p.transform.GetChild(0).GetComponent<LineScript>().Spot(p.transform.GetChild(1).GetComponent<SpriteRenderer>());
        return p;
    }
    public void CreatePivotDoub(Transform[] pieces)
    {
        LineScript line = Line();
        pivot2 = CreatePivot(pieces[1].position);
        line.two = true;
        line.clone = pivot2.transform.GetChild(0).gameObject;
        line.FindComps2(line.clone);
    }
    public void Cancel()
    {
        picked1 = 0;
        picked2 = 0;
        hovering = false;
        moveReady = false;
        go1 = false;
        go2 = false;
        Destroy(GameObject.FindGameObjectWithTag("Selecter"));
        Destroy(pivot2);
        Reactivate(!turn);
    }
    public bool MovedNull()
    {
        return done == 0;
    }
    public bool ForwardNull()
    {
        return done == moves.Count;
    }
    public bool MovesNull()
    {
        return PlayerPrefs.GetString("Moves", "n") == "n";
    }
    public void Undo()
    {
        // Undo needs done above zero, which MovedNull reports. Redo likewise needs ForwardNull to
        // be false.
        Play(moves[--done], -1);
        turn = !turn;
        Cancel();
        Save();
    }
    public void Redo()
    {
        Play(moves[done++], 1);
        turn = !turn;
        Cancel();
        Save();
    }
    public void MoveGO()
    {
        moves = MovesNull() ? new List<int[]>() : PlayerPrefs.GetString("Moves", "n").Split(';').Select(m => m.Split(',').Select(int.Parse).ToArray()).ToList();
        foreach (int[] m in moves)
            Play(m, 1);
        done = moves.Count;
        // White moves first, so an odd count means black (turn true) is to move. For example,
        // three saved moves give turn true.
        turn = done % 2 == 1;
        Reactivate(!turn);
    }
    public void ClearMoves()
    {
        moves.Clear();
        done = 0;
        Save();
    }
}
