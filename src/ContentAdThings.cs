/*
 * Bundles the logo, images and text strings of one content ad for display.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ContentAdThings
{
    public Texture2D AdChoicesLogo;
    public string AdvertiserText;
    public string BodyText;
    public string CallToActionText;
    public string HeadlineText;
    public List<Texture2D> ImageTextures;
    public Texture2D LogoTexture;
}
