/*
 * Fills the BrickSprites arrays of six brick prefabs from the shared BrickSet, chosen by each
 * brick's Type, before the bricks are used. It writes into existing arrays, so each must already
 * have one slot, or two for Orange and Purple, and BrickSet needs at least six entries.
 */
using UnityEngine;

public class BrickLoader : MonoBehaviour
{
    public Sprite[] BrickSet;

    public GameObject RedBrick;
    public GameObject OrangeBrick;
    public GameObject GreenBrick;
    public GameObject BlueBrick;
    public GameObject PurpleBrick;
    public GameObject MetalBrick;

    private void Awake()
    {
        MapBrickSprites(RedBrick.GetComponent<BrickController>());
        MapBrickSprites(OrangeBrick.GetComponent<BrickController>());
        MapBrickSprites(GreenBrick.GetComponent<BrickController>());
        MapBrickSprites(BlueBrick.GetComponent<BrickController>());
        MapBrickSprites(PurpleBrick.GetComponent<BrickController>());
        MapBrickSprites(MetalBrick.GetComponent<BrickController>());
    }

    /// <summary>
    /// Slot 0 is shown at one health and slot 1 at two, following BrickController's CurrentHealth -
    /// 1 indexing.
    /// </summary>
    private void MapBrickSprites(BrickController brickController)
    {
        switch (brickController.Type)
        {
            case BrickType.Red:
                brickController.BrickSprites[0] = BrickSet[0];
                break;
            case BrickType.Green:
                brickController.BrickSprites[0] = BrickSet[2];
                break;
            case BrickType.Blue:
                brickController.BrickSprites[0] = BrickSet[3];
                break;
            // At one health an Orange brick shares Red's sprite and a Purple brick shares Blue's.
            case BrickType.Orange:
                brickController.BrickSprites[0] = BrickSet[0];
                brickController.BrickSprites[1] = BrickSet[1];
                break;
            case BrickType.Purple:
                brickController.BrickSprites[0] = BrickSet[3];
                brickController.BrickSprites[1] = BrickSet[4];
                break;
            case BrickType.Metal:
                brickController.BrickSprites[0] = BrickSet[5];
                break;
        }
    }
}
