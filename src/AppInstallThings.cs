/*
 * Holds the icons, textures and text strings of one app-install ad, grouped so that a caller can
 * read and display them together.
 */
using System.Collections.Generic;
using UnityEngine;

public struct AppInstallThings
{
    public Texture AdchoicesIcon;
    public Texture AppInstallIcon;
    public List<Texture2D> AllTextures;
    public string AppInstallHeadLineText;
    public string AppInstallBodyText;
    public string AppInstallPrice;
    public string AppInstallCallToAction;
    public string AppInstallStore;
}
