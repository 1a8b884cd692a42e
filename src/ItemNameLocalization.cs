/*
 * Serializable pair of a localized equipment name and its SystemLanguage.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemNameLocalization
{
    public string equipName;
    public SystemLanguage language;
}
