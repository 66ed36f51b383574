/*
 * Plain data holder for one M_Tutorial row, filled by MTutorialAccess.
 */
using UnityEngine;

public class MTutorialEntity
{

    public int Location;
    public int TutorialNo;
    public string TutorialText;
    public string TutorialSubText;
    public int DispSpeed;
        

}
