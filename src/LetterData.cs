/*
 * Property contracts for letter progress with U and L check flags and objectives, screenshot
 * records keyed by letter name, and sticker placements.
 */
using UnityEngine;
interface IABC
{
    bool IsUChecked { get; set; }
    bool IsLChecked { get; set; }

    string Objectives { get; set; }

    string Name { get; set; }
}

interface IABCScreenshot {

    string LetterName { get; set; }

    string TimeOfDo { get; set; }

    string GameMode { get; set; }

    string ImageName { get; set; }
}

interface StickerData
{
    string LetterName { get; set; }
    Vector3 position { get; set; }
}
