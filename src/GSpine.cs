/*
 * Shows a gacha result as a live dino animation under dinoPosition. GSpineReset clears the
 * previous dino, and GachaCreate instantiates the new dino's prefab. SetSkin and GachaExecute then
 * act on that instance, so they need GachaCreate to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GSpine : MonoBehaviour
{
    private DinoSpine    dinoSpine;

    [Space]
    public Gacha         gacha;
    [Space]
    public PublicData    publicData;

    public RectTransform dinoPosition;

    public void GSpineReset()
    {
        dinoSpine                            = null;
        // Each reset restores the starting scale and destroys every spawned child.
        dinoPosition.localScale              = new Vector2(0.2f, 0.2f);

        foreach( Transform child in dinoPosition )
            Destroy( child.gameObject );
    }

    public void GachaCreate( List<int> _gachaItem )
    {
        int type      = _gachaItem[ 0 ];
        int dinoNum   = _gachaItem[ 1 ];
        int skinNum   = _gachaItem[ 2 ];
        int motionNum = _gachaItem[ 3 ];

        int         index        = DinoDataFunction.GetNumberToIndex( dinoNum );
        bool        isdoubleRoot = false;
        // Always requests the single-root variant of the dino UI.
        GameObject  dinoUI       = publicData.GetDinoUI( index, dinoNum, isdoubleRoot );

        GameObject  spine        = Instantiate( dinoUI, dinoPosition );
        dinoSpine                = spine.GetComponent<DinoSpine>();
    }

    public void SetSkin( List<int> _gachaItem )
    {
        int skinnum = _gachaItem[2];

        // Skin indexes 0 to 3 map to none and skin1 to skin3; any other value leaves the current
        // skin in place.
        switch ( skinnum )
        {
            case 0: dinoSpine.SetSkin( SpineController.Skin.none  ); break;
            case 1: dinoSpine.SetSkin( SpineController.Skin.skin1 ); break;
            case 2: dinoSpine.SetSkin( SpineController.Skin.skin2 ); break;
            case 3: dinoSpine.SetSkin( SpineController.Skin.skin3 ); break;
        }
    }

    public void GachaExecute( List<int> _gachaItem )
    {
        // Ignores the call unless a dino exists and is standing idle, so repeated calls during a
        // motion do nothing.
        if ( dinoSpine == null || ! dinoSpine.CompareCurrentMotion( SpineController.motion.N_stand ) )  return;
        int type      = _gachaItem[ 0 ];
        int dinoNum   = _gachaItem[ 1 ];
        int skinNum   = _gachaItem[ 2 ];
        int motionNum = _gachaItem[ 3 ];

        bool     loop   = false;
        switch( type )
        {
            case 0:
            case 1:
                dinoSpine.Cry(loop);
            break;

            case 2:
                // The base skin (0) plays no transform.
                if ( skinNum != 0)
                    dinoSpine.Trans(skinNum, loop);
            break;
            case 3:
                // Animation indexes run three per skin. Attack uses motionNum + skin*3, while
                // smash and defence first subtract their flat offsets of 3 and 5. For example, a
                // smash item with skin 1 and motion 4 plays Smash(4).
                dinoSpine.Attack(motionNum + skinNum*3, loop);
            break;
            case 4:
                dinoSpine.Smash(motionNum-3 + skinNum*3, loop);
            break;
            case 5:
                dinoSpine.Defence(motionNum-5 + skinNum*3, loop);
            break;
        }

    }
}
