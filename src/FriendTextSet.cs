/*
 * Inspector data for one recruitable companion: slot index, lines, crystal cost and refusal line.
 */
using System;
using UnityEngine;

[Serializable]
public class FriendTextSet
{
    public int friendNumber;
    [Multiline]
    public string[] talkList;

    public int value;

    [Multiline]
    public string noString;

}
