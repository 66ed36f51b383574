using UnityEngine;

/// <summary>
/// TipsNo and Language together pick out one row.
/// </summary>
public class MTipsTextEntity
{
    // TipsNo INTEGER         1           0
    // Language INTEGER       1           0
    // TipsText  TEXT         1           'TEST'

    public int TipsNo;
    public int Language;
    public string TipsText;

}
