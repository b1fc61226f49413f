/*
 * Marks a spawn point with the start side that GeneratorMaster passes to each jumper spawned
 * there.
 */
using UnityEngine;

public class GeneratorPlaceInfo : MonoBehaviour
{
    public Globals.jumperStartPos startPos;
}
