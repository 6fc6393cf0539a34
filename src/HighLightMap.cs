/*
 * Keeps an 8 by 8 grid of marker cells, one per square, created as children of the board from a
 * sample prefab. highLight colours and shows a cell, hide hides it, and smash plays the cell's
 * sound.
 */
using UnityEngine;

public class HighLightMap
{
	private const int SIZE_X = 8;
	private const int SIZE_Y = 8;
    private GameObject[,] cells = new GameObject[SIZE_X, SIZE_Y];

	public HighLightMap(Board board, GameObject sample)
	{
        Sample = sample;
		for (Vector2Int position = new Vector2Int(); position.x < SIZE_X; position.x += 1)
		{
			for (position.y = 0; position.y < SIZE_Y; position.y += 1)
			{
                cells[position.x, position.y] = Object.Instantiate(sample, board.GameObject.transform);
                Vector3 pos = board.position(position);
                // Each cell sits 0.1 above its square's board position.
                pos.y += 0.1f;
                cells[position.x, position.y].transform.localPosition = pos;
            }
		}
	}

    public GameObject Sample { get; set; }

    /// <summary>
    /// No bounds check is made, so positions must lie inside the 8 by 8 grid.
    /// </summary>
    public GameObject at(Vector2Int position)
    {
        return cells[position.x, position.y];
    }

	public void highLight(Vector2Int position, Color color)
	{
        MeshRenderer mesh = at(position).GetComponent<MeshRenderer>();
        mesh.material.color = color;
        mesh.enabled = true;
    }

	public void hide(Vector2Int position)
	{
        at(position).GetComponent<MeshRenderer>().enabled = false;
    }

    public void smash(Vector2Int position)
    {
        at(position).GetComponent<AudioSource>().Play();
    }
}
