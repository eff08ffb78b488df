/*
 * Lays out sixteen pieces as two four-by-two blocks on the grid, plays a drop sound, and fades
 * each piece and its first child in through coroutines. The spawner's own transform is used as a
 * moving cursor for placement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class SpawnerScript : MonoBehaviour
{
    public Grid grid;
    public GameObject pieceGM;
    public Sprite White;
    
    private AudioManager audioManager;

    private void Awake()
    {
        audioManager = FindObjectOfType<AudioManager>();
    }
    void Start()
    {
        audioManager.Play("Drop Start");

        // One step between neighbouring cell centres, counting the gap.
        float x = grid.cellSize.x + grid.cellGap.x;

        // Moves from the local position of cell (-2, 4) by half a step right and down, plus a tiny
        // offset.
        this.transform.position = grid.CellToLocal(new Vector3Int(-2, 4)) + new Vector3(x/2, -x/2) + new Vector3(0.01f, 0.01f, 0);

        var pass = 0;
        // Pass 0 builds the first block; pass 1 builds the second, white block.
        while (pass != 2)
        {
            for (int i = 0; i < 2; i++)
            {
                for (int v = 0; v < 4; v++)
                {
                    GameObject game = Instantiate(pieceGM, this.transform.position, this.transform.rotation);

                    if (pass == 1)
                    {
                        ButtonScript button = game.GetComponent<ButtonScript>();
                        game.GetComponent<SpriteRenderer>().sprite = White;
                        // Second-block pieces get the white sprite, this target colour and current
                        // 1, while first-block pieces get current 4.
                        button.target.color = new Color32(116, 12, 58, 255);
                        button.current = 1;
                        game.name = "Piece W (Clone)";
                    }
                    else
                    {
                        game.GetComponent<ButtonScript>().current = 4;
                    }

                    // Parenting after instantiation keeps the world position already set.
                    game.transform.parent = grid.transform;
                    StartCoroutine(fall(game, true));
                    // The first child fades without shrinking.
                    StartCoroutine(fall(game.transform.GetChild(0).gameObject, false));
                    // Tags run 1–16, for example pass 1, row 0, column 2 gives 8 + 0 + 2 + 1 = 11.
                    game.tag = ((pass * 8) + (i * 4) + v + 1).ToString();
                    this.transform.position += new Vector3(x, 0, 0);
                }
                // Goes back four columns and down one row to start the next row.
                this.transform.position += new Vector3(x * -4, x * -1, 0);
            }
            // After two rows the cursor is already two rows down, so this extra four leaves a gap
            // between the blocks.
            this.transform.position += new Vector3(0, x * -4, 0);
            pass += 1;
        }
    }
    /// <summary>
    /// Fades the sprite in from zero alpha over ten 0.05 s steps; when shrink is true it also shrinks
    /// the scale by 0.2 in total.
    /// </summary>
    private IEnumerator fall(GameObject pieceGO, bool shrink)
    {
        var im = pieceGO.GetComponent<SpriteRenderer>();
        // From an alpha of 1 this gives 0, so the ten 0.1 steps end at full opacity.
        im.color -= new Color(0, 0, 0, 1);
        for (int i = 1; i < 11; i++)
        {
            if (shrink)
            {
                pieceGO.transform.localScale -= new Vector3(0.02f, 0.02f, 0);
            }
            im.color += new Color(0, 0, 0, 0.1f);
            yield return new WaitForSeconds(0.05f);
        }
    }
}
