using UnityEngine;

/// <summary>
/// A DispCount of 0 is what makes a tip eligible under the DISP_0 select pattern.
/// </summary>
public class MTipsEntity
{
    // TipsNo INTEGER         1           0
    // TipsScene INTEGER      1           0
    // TipsType INTEGER       1           0
    // TipsLevel INTEGER      1           0
    // GameProgress INTEGER   1           0
    // DispCount INTEGER      1           0

    public int TipsNo;
    public int TipsScene;
    public int TipsType;
    public int TipsLevel;
    public int GameProgress;
    public int DispCount;

}
