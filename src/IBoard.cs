/*
 * A minimal text holder that sets a string and reads it back.
 */
using  UnityEngine;

interface IBoard
{

    void SetText(string str);
    string GetText();
}
