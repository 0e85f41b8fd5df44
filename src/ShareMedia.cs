/*
 * Enums for screen shape categories and for share targets.
 */
using UnityEngine;

public enum ScreenType
{
    Tall = 0, Wide = 1, Normal = 2
}

public enum ShareMedia
{
    FACEBOOK, TWITTER, WHATSAPP, EMAIL, SHAREINTENT
}
