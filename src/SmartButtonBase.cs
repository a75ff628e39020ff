/*
 * Wraps a bound iGUIButton so that each click logs, in debug builds, a path made of the button's
 * variable name, its GameObject name and the text of its child labels. It then runs the action
 * stored by SetClickAction, raises Clicked and plays the shared click sound. Init must run before
 * any click arrives, because it binds the button and registers both handlers.
 */
using UnityEngine;
using iGUI;
using System;
using log4net;

public partial class SmartButtonBase : SmartObjectBase, IClickable
{
    public event iGUI.SmartObjectEventHandler Clicked;
    
    [NonSerialized]
    private iGUIButton button;
    private Action m_clickAction;
    private static ILog LOG = LogManager.GetLogger(typeof(SmartButtonBase));
    
    protected override void Init()
    {
        // BindComponents can be overridden by subclasses to supply the button, and both handlers
        // attach to whatever button it returns.
        BindComponents(out button);
        button.WrapButtonClickCallback(button_Click);
        button.WrapButtonClickCallback(button_PlayClickSound);
    }
    
    private void button_Click(iGUIElement caller)
    {
        if (Debug.isDebugBuild)
        {
            //выводит в консоль путь до кнопки
            var path = caller.variableName +" / "+caller.gameObject.name;
            var textLabels = GetComponentsInChildren<iGUILabel>();
            foreach(var label in textLabels)
            {
                path += " / " + label.label.text;
            }
            LOG.Debug("Button click: "+path);
        }
        
        // The stored action runs first, and only then are Clicked subscribers notified.
        if (m_clickAction != null)
            m_clickAction();            
        if (Clicked != null)
            Clicked(this);
    }

    /// <summary>
    /// Воспроизведение звука на любом клике по кнопке
    /// </summary>
    /// <param name="caller"></param>
    private void button_PlayClickSound(iGUIElement caller)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }
    

    public void SetClickAction(Action clickAction)
    {
        m_clickAction = clickAction;
    }
}
