/*
 * Holds the three strings a pet slot panel shows: the name, the current effect and the next-level
 * effect.
 */
using UnityEngine;

public class PetInfos
{
    public string petName;
    public string petInfos;
    public string nextInfos;

}
