/*
 * Picks gacha rewards for dinos, either as one draw (GetGachaItem) or as a batch of eleven
 * (GetGachaItemList), and builds the display text for a result. Every pull works on copyData, a
 * JSON clone of the saved dino data. The three candidate builders read its unlock flags and levels
 * to decide which dinos, skins, story entries and motions are still eligible. A result is a
 * four-int list of type, dino number, skin index and motion index, with -1 where a field is
 * unused. In a batch, each Add method writes its pick into the clone and rebuilds the candidate
 * lists that depend on it, so later draws see earlier unlocks.
 */
using System.Collections.Generic;
using UnityEngine;

public class GFunction : MonoBehaviour
{
    public GachaUI     gUI;
    public GSpine      gSpine;
    public GAnimation  gAnimation;

    [HideInInspector]
    public bool clickable = false;

    /// <summary>
    /// Working copy of the saved dino data. It is replaced by a fresh JSON clone at the start of
    /// each draw. The candidate builders read it, and the batch Add methods write simulated unlocks
    /// and exp into it.
    /// </summary>
    private Dictionary<int, DinoData.Dino> copyData;

    /// <summary>
    /// State for one GetGachaItemList call: gachaList collects the results and the other three hold
    /// the candidates still drawable. The Add methods rely on these being assigned first.
    /// </summary>
    private List<List<int>> gachaList;
    private List<List<int>> itemList;
    private List<List<int>> dinoList;
    private List<List<int>> skinList;

    /// <summary>
    /// Passing true turns off the shared function UI and the gacha buttons while a pull runs;
    /// passing false turns them back on.
    /// </summary>
    public void SetGachaRun( bool _set )
    {
        UIObejctDeepManager.SetFunctionEtc( ! _set );
        gUI.SetButtons( ! _set );
    }

    /// <summary>
    /// Deep copy made by serializing to JSON and parsing it back, which yields a separate object,
    /// so edits to the copy do not reach the source instance.
    /// </summary>
    private T Clone<T>( T source )
    {
        return JsonUtility.FromJson<T>(JsonUtility.ToJson(source));
    }

    public List<int> GetGachaItem()
    {
        // Each single draw starts from a fresh clone, so nothing from an earlier pull carries
        // over; this method never writes to the clone.
        copyData = Clone( Singleton<GameData>.singleton.DinoData ).data;

        // Four independent rolls. itemDinoSkin picks the primary category (0 item, 1 dino, 2
        // skin), and the two-way rolls pick which of the other two categories is tried first when
        // the primary one has no candidates.
        int         itemDinoSkin  = GameMath.GetRandomInt( GameConst.ITEM_DINO_SKIN_PERCENT );
        int         dinoSkin      = GameMath.GetRandomInt( GameConst.DINO_SKIN_PERCENT      );
        int         itemDino      = GameMath.GetRandomInt( GameConst.ITEM_DONO_PERCENT      );
        int         itemSkin      = GameMath.GetRandomInt( GameConst.ITEM_SKIN_PERCENT      );

        // All three candidates are drawn up front, and each is null when its list is empty.
        List<int>   item          = GetRandomItem();
        List<int>   dino          = GetRandomDino();
        List<int>   skin          = GetRandomSkin();

        // Fallback chain, for example itemDinoSkin 2 with no skins left and itemDino 1: try the
        // dino, and if there is none return the item, which may itself be null.
        switch ( itemDinoSkin )
        {
            case 0:

                if ( item != null )                return item;

                switch ( dinoSkin )
                {
                    case 0:

                        if ( dino != null )        return dino;
                        else                       return skin;

                    case 1:

                        if ( skin != null )        return skin;
                        else                       return dino;
                }
            break;

            case 1:

                if ( dino != null )                return dino;

                switch ( itemSkin )
                {
                    case 0:

                        if ( item != null )        return item;
                        else                       return skin;

                    case 1:

                        if ( skin != null )        return skin;
                        else                       return item;
                }
            break;

            case 2:

                if ( skin != null )                return skin;

                switch ( itemDino )
                {
                    case 0:

                        if ( item != null )        return item;
                        else                       return dino;

                    case 1:

                        if ( dino != null )        return dino;
                        else                       return item;
                }
            break;
        }

        // Reached when every tried category is empty or a roll falls outside the cases handled
        // above.
        return null;
    }

    /// <summary>
    /// Rebuilds the candidate list from copyData and returns one entry chosen uniformly, or null
    /// when nothing qualifies. The Skin and Item versions below work the same way.
    /// </summary>
    private List<int> GetRandomDino()
    {
        List<List<int>>    dinoList    = GetDinoList();

        if ( dinoList.Count == 0 )                 return null;
        else                                       return dinoList[ Random.Range(0, dinoList.Count) ];
    }

    private List<int> GetRandomSkin()
    {
        List<List<int>>    skinList    = GetSkinList();

        if ( skinList.Count == 0 )                 return null;
        else                                       return skinList[ Random.Range(0, skinList.Count) ];
    }

    private List<int> GetRandomItem()
    {
        List<List<int>>    itemList    = GetItemList();

        if ( itemList.Count == 0 )                 return null;
        else                                       return itemList[ Random.Range(0, itemList.Count) ];
    }

    /// <summary>
    /// Each of the eleven draws commits its pick to copyData through an Add method. A dino won in
    /// draw three can therefore make its skins and motions eligible in draw four, and a picked
    /// entry is removed so it cannot repeat within the batch.
    /// </summary>
    public List<List<int>> GetGachaItemList()
    {
        copyData     = Clone( Singleton<GameData>.singleton.DinoData ).data;

        gachaList    = new List<List<int>>();
        itemList     = GetItemList();
        dinoList     = GetDinoList();
        skinList     = GetSkinList();

        // A draw whose tried categories are all empty adds nothing, so the returned list can hold
        // fewer than eleven entries.
        for ( int i = 0; i < 11; i++ )
        {
            int       itemDinoSkin = GameMath.GetRandomInt( GameConst.ITEM_DINO_SKIN_PERCENT );
            int       dinoSkin     = GameMath.GetRandomInt( GameConst.DINO_SKIN_PERCENT      );
            int       itemDino     = GameMath.GetRandomInt( GameConst.ITEM_DONO_PERCENT      );
            int       itemSkin     = GameMath.GetRandomInt( GameConst.ITEM_SKIN_PERCENT      );

            switch ( itemDinoSkin )
            {
                case 0:
                    
                    // Uses the same category and fallback order as GetGachaItem; continue moves on
                    // to the next draw once an Add succeeds.
                    if ( AddItem() ) continue;

                    switch ( dinoSkin )
                    {
                        case 0:

                            if ( AddDino() ) continue;
                            else AddSkin();
                        break;

                        case 1:

                            if ( AddSkin() ) continue;
                            else AddDino();
                        break;
                    }
                break;

                case 1:

                    if ( AddDino() ) continue;

                    switch ( itemSkin )
                    {
                        case 0:

                            if ( AddItem() ) continue;
                            else AddSkin();
                        break;

                        case 1:

                            if ( AddSkin() ) continue;
                            else AddItem();
                        break;
                    }
                break;
                
                case 2:

                    if ( AddSkin() ) continue;

                    switch ( itemDino )
                    {
                        case 0:

                            if ( AddItem() ) continue;
                            else AddDino();
                        break;

                        case 1:

                            if ( AddDino() ) continue;
                            else AddItem();
                        break;
                    }
                break;
            }
        }
        return gachaList;
    }

    /// <summary>
    /// Commits a random item candidate. A story entry sets the story flag, an already owned motion
    /// becomes OVERLAP_ITEM_EXP experience, and a new motion is unlocked. Returns false when no
    /// item candidate is left.
    /// </summary>
    private bool AddItem()
    {
        if ( itemList.Count != 0)
        {
            int index     = Random.Range(0, itemList.Count);
            int dinoNum   = itemList[ index ][1];
            int skinNum   = itemList[ index ][2];
            int motionNum = itemList[ index ][3];

            gachaList.Add( itemList[ index ] );
            // The type check comes first, so the -1 skin and motion placeholders of a story entry
            // are never used as indexes.
            if ( itemList[ index ][0] == 1 )                                       copyData[ dinoNum ].unlock.story = true;
            else if ( copyData[ dinoNum ].unlock.motion[ skinNum ][ motionNum ] )  copyData[ dinoNum ].stat.ExpUp(GameConst.OVERLAP_ITEM_EXP);
            else                                                                   copyData[ dinoNum ].unlock.motion[ skinNum ][ motionNum ] = true;
            // Dropping the entry keeps it from being drawn again in this batch.
            itemList.RemoveAt( index );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Commits a random dino candidate. A dino already owned yields OVERLAP_DINO_EXP experience,
    /// and in either case it is marked as owned in the copy.
    /// </summary>
    private bool AddDino()
    {
        if ( dinoList.Count != 0)
        {
            int index     = Random.Range(0, dinoList.Count);
            int dinoNum   = dinoList[ index ][1];

            gachaList.Add( dinoList[ index ] );
            if ( copyData[ dinoNum ].unlock.dino )  copyData[ dinoNum ].stat.ExpUp(GameConst.OVERLAP_DINO_EXP);
            copyData[ dinoNum ].unlock.dino = true;
            // Items and skins are offered only for owned dinos, so both lists are rebuilt from the
            // copy to include the new dino's story, skins and motions.
            itemList = GetItemList();
            skinList = GetSkinList();

            // dinoList has not been rebuilt, so index still points at the picked entry when it is
            // removed.
            dinoList.RemoveAt( index );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Commits a random skin candidate the same way: a duplicate skin gives OVERLAP_SKIN_EXP,
    /// otherwise the skin is unlocked. The item and dino lists are rebuilt because motion items
    /// depend on owned skins and both lists read the copy's current level.
    /// </summary>
    private bool AddSkin()
    {
        if ( skinList.Count != 0)
        {
            int index   = Random.Range( 0, skinList.Count );
            int dinoNum = skinList[ index ][1];
            int skinNum = skinList[ index ][2];

            gachaList.Add( skinList[ index ] );
            if ( copyData[ dinoNum ].unlock.skin[ skinNum ] )  copyData[ dinoNum ].stat.ExpUp(GameConst.OVERLAP_SKIN_EXP);
            copyData[ dinoNum ].unlock.skin[ skinNum ] = true;
            itemList = GetItemList();
            dinoList = GetDinoList();

            skinList.RemoveAt( index );
            return true;
        }
        return false;
        
    }

    /// <summary>
    /// Builds a multi-line label from a result list: the dino name first, then text that depends on
    /// the entry type.
    /// </summary>
    public string GetDinoInfoString( List<int> _selectItem )
    {
        int select  = _selectItem[0];
        int dino    = _selectItem[1];
        int skin    = _selectItem[2];
        int motion  = _selectItem[3];

        string dinoName   = DinoDataFunction.GetDinoName(dino);
        string skinName   = DinoDataFunction.GetSkinName(dino, skin);

        string returnValue = dinoName;
        switch ( select )
        {
            case 0:

            break;

            case 1:
                returnValue +=  "\n" + Xml.GetXmlString(Xml.UIElement.Story);
            break;

            case 2:
                // Skin index 0 is shown by its name alone; every other skin gets the skin label
                // appended.
                if ( skin != 0 )
                    returnValue +=  "\n" + skinName + " " + Xml.GetXmlString(Xml.DinoUIElement.Skin);
                else
                    returnValue +=  "\n" + skinName;
            break;

            case 3:
            // Motion entries (attack, smash and defence) show the skin name followed by the
            // numbered motion name.
            case 4:
            case 5:
                returnValue +=  "\n" + skinName + "\n" + GetMotionName( motion );
            break;
        }

        return returnValue;
    }
    
    /// <summary>
    /// Maps a flat motion index to its group and a 1-based number within that group. Indexes 0 to 2
    /// are attack 1 to 3, 3 and 4 are smash 1 and 2, and 5 and 6 are defence 1 and 2. For example,
    /// 4 gives the smash label and number 2.
    /// </summary>
    public string GetMotionName(int _Motion)
    {
        string MotionName = string.Empty;

        int MotionNumber = _Motion;
        if (_Motion < 3)
        {
            MotionName = Xml.GetXmlString(Xml.DinoUIElement.Attack);
            MotionNumber++;
        }
        else if (_Motion < 5)
        {
            MotionName = Xml.GetXmlString(Xml.DinoUIElement.Smash);
            MotionNumber = _Motion-2;
        }
        else if (_Motion < 7)
        {
            MotionName = Xml.GetXmlString(Xml.DinoUIElement.Defence);
            MotionNumber = _Motion-4;
        }
        // An index of 7 or more keeps an empty group name and shows its raw number.
        MotionName += " " + Xml.GetXmlString(Xml.UIElement.Motion)+MotionNumber;
        return MotionName;
    }

    /// <summary>
    /// Lists story and motion candidates for owned dinos only. Motion entries store a flat index
    /// into unlock.motion[skin], matching GetMotionName: attack at j, smash at j+3, defence at j+5.
    /// </summary>
    private List<List<int>> GetItemList()
    {
        List<List<int>> itemList = new List<List<int>>();

        foreach( KeyValuePair<int, DinoSetting.Dino> pair in Gacha.setting )
        {
            int          num         = pair.Key;
            bool         isMax       = copyData[ num ].stat.level >= GameConst.MAX_LEVEL;
            DinoData.Unlock  data = copyData[ num ].unlock;

            if ( ! data.dino  )                  continue;

            // The story entry is offered whenever it is still locked, regardless of level.
            if ( !data.story)
            {
                itemList.Add( new List<int>() { 1, num, -1, -1 } );
            }

            for ( int i = 0; i < pair.Value.motion.skin.Count; i++ )
            {
                // A skin's motions qualify only if the copy owns that skin and the gacha setting
                // enables it.
                if ( ! copyData[ num ].unlock.skin[i] || ! pair.Value.motion.skin[i] ) continue;

                //공격
                for ( int j = 0; j < pair.Value.motion.attack[i].Count; j++ )
                {
                    if ( ! pair.Value.motion.attack[i][j] )  continue;

                    // A motion that is already unlocked stays drawable as an exp duplicate until
                    // the dino reaches MAX_LEVEL; a locked motion is always offered.
                    if ( copyData[ num ].unlock.motion[i][j] )
                    {
                        if ( isMax )                     continue;

                        itemList.Add( new List<int>() { 3, num, i, j } );
                    }
                    else
                    {
                        itemList.Add( new List<int>() { 3, num, i, j } );
                    }
                }
                //훈련
                for ( int j = 0; j < pair.Value.motion.smash[i].Count; j++ )
                {
                    if ( ! pair.Value.motion.smash[i][j] )  continue;

                    if ( copyData[ num ].unlock.motion[i][j+3] )
                    {
                        if ( isMax )                     continue;

                        itemList.Add( new List<int>() { 4, num, i, j+3 } );
                    }
                    else
                    {
                        itemList.Add( new List<int>() { 4, num, i, j+3 } );
                    }
                }
                //방어
                for ( int j = 0; j < pair.Value.motion.defence[i].Count; j++ )
                {
                    if ( ! pair.Value.motion.defence[i][j] )  continue;

                    if ( copyData[ num ].unlock.motion[i][j+5] )
                    {
                        if ( isMax )                     continue;

                        itemList.Add( new List<int>() { 5, num, i, j+5 } );
                    }
                    else
                    {
                        itemList.Add( new List<int>() { 5, num, i, j+5 } );
                    }
                }
            }
        }
        return itemList;
    }

    /// <summary>
    /// Every dino in the gacha setting is a candidate unless it is already owned and at MAX_LEVEL.
    /// Entries use skin 0 and motion -1.
    /// </summary>
    private List<List<int>> GetDinoList()
    {
        List<List<int>> dinoList = new List<List<int>>();

        foreach( KeyValuePair<int, DinoSetting.Dino> pair in Gacha.setting )
        {
            bool isMax = copyData[ pair.Key ].stat.level >= GameConst.MAX_LEVEL;

            if ( copyData[ pair.Key ].unlock.dino )
            {
                if ( isMax )            continue;

                dinoList.Add( new List<int>() { 0, pair.Key, 0, -1} );
            }
            else
            {
                dinoList.Add( new List<int>() { 0, pair.Key, 0, -1} );
            }
        }
        return dinoList;
    }

    /// <summary>
    /// Lists the skins enabled in the setting for owned dinos. An owned skin is kept as an exp
    /// duplicate only below MAX_LEVEL, and skin index 0 is included when enabled.
    /// </summary>
    private List<List<int>> GetSkinList()
    {
        List<List<int>> skinList = new List<List<int>>();

        foreach( KeyValuePair<int, DinoSetting.Dino> pair in Gacha.setting )
        {
            if ( ! copyData[ pair.Key ].unlock.dino )  continue;

            List<bool> skins = pair.Value.motion.skin;
            bool isMax = copyData[ pair.Key ].stat.level >= GameConst.MAX_LEVEL;
            for ( int i = 0; i < skins.Count; i++ )
            {
                if ( ! skins[i] )                      continue;

                if ( copyData[ pair.Key ].unlock.skin[i] )
                {
                    if ( isMax )                       continue;

                    skinList.Add( new List<int>() { 2, pair.Key, i, -1} );
                }
                else
                {
                    skinList.Add( new List<int>() { 2, pair.Key, i, -1} );
                }
            }
        }
        return skinList;
    }

}
