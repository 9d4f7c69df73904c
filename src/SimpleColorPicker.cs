/*
 * Copies five inspector-assigned colors into m_Colors on Awake, in the order red, green, yellow,
 * blue, purple, after any entries already in the list.
 */
using UnityEngine;
 using System.Collections.Generic;
public class SimpleColorPicker : MonoBehaviour 
{
    public List<Color> m_Colors = new List<Color>();

    public Color m_RED;
    public Color m_GREEN;
    public Color m_YELLOW;
    public Color m_BLUE;
    public Color m_PURPLE;

    private void Awake()
    {
        m_Colors.Add(m_RED);
        m_Colors.Add(m_GREEN);
        m_Colors.Add(m_YELLOW);
        m_Colors.Add(m_BLUE);
        m_Colors.Add(m_PURPLE);
    }
}
