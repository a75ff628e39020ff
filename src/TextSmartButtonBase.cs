/*
 * Adds a text label to the smart button and fits that label's text to the button width, less a
 * 20-unit margin, by shortening it behind an ellipsis.
 */
using System;
using iGUI;
using UnityEngine;

public partial class TextSmartButtonBase : SmartButtonBase, IDisplaysLabel
{
    [NonSerialized]
    private iGUIButton button;

    [NonSerialized]
    private iGUILabel textLabel;

    /// <summary>
    /// Hands the base class this class's own button field, so the click handlers in base.Init
    /// attach to the control bound here.
    /// </summary>
    protected sealed override void BindComponents(out iGUIButton button)
    {
        button = this.button;
    }
    
    protected override void Init()
    {
        // This binding must come before base.Init, which reads the button through the sealed
        // override above.
        BindComponents(out button, out textLabel);
        base.Init();
    }

    public void SetLabel(string text)
    {
        float labelWidthOffset = 20; //определяет минимальное расстояние между левым и правым краем кнопки и текстом, приводящее к образанию                
        float buttonWidth = button.rect.width;
        bool cycleStart = true;
        string testString = text; 
        while (textLabel.style.CalcSize(new GUIContent(testString)).x > buttonWidth - labelWidthOffset)
        {
            // The first pass swaps the last character for "...", and later passes delete the
            // character just before the ellipsis. For example "Fishing" becomes "Fishin...", then
            // "Fishi...", until the text fits or only "..." remains.
            if (cycleStart)
            {
                testString = testString.Remove(testString.Length - 1, 1);
                testString += "...";
                cycleStart = false;
            }                
            else
            {
                if (testString.Length < 4)
                    break;
                testString = testString.Remove(testString.Length - 4, 1);
            }
        }
		
        
        textLabel.label.text = testString;
    }					
}
