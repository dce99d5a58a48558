/*
 * Counts bytes from index until a zero byte or the array end; returns 0 when it starts on a zero.
 */
using System;


public class MsgTools
{
    public static int GetStringLength(byte[] msg, int index)
    {
        Int32 tempIndex = index;
        while (index < msg.Length && msg[index] != 0)
        {
            index++;
        }
        return index - tempIndex;
    }

}
