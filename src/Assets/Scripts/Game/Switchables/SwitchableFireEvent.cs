/*
 * Broadcasts each configured event name through Messenger when Enter runs. Start first checks the
 * inspector list against the event names defined in code. It gathers every constant GlobalNames
 * field whose name starts with EVENT and that holds a string. Any configured name that matches
 * none of them is logged and removed. Valid names keep their order, and duplicates are kept.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SwitchableFireEvent : Switchable {
  public List<string> eventNames;
  
  void Start() 
  {
    FieldInfo[] fieldInfos = typeof(GlobalNames).GetFields();
    List<string> eventNamesInCode = new List<string>();
    foreach (FieldInfo fi in fieldInfos) 
    {
      // IsLiteral limits this to const fields, and GetRawConstantValue returns their compile-time
      // values.
      if (fi.IsLiteral && fi.Name.StartsWith("EVENT"))
      {
        object o = fi.GetRawConstantValue();
        string str = o as string;
        if (str != null) {
            // Here is a string value.
            eventNamesInCode.Add(str);
        }
      }
    }
    
    List<string> newList = new List<string>();
    {
        foreach (string eventName in this.eventNames)
        {
            bool exists = eventNamesInCode.Exists(item => item == eventName);
            if (exists)
            	newList.Add(eventName);
            else 
            	Debug.Log("WARNING: " + gameObject.name +
                                ": in Component SwitchableFireEvent: the event " + 
                                eventName + 
                                " does not exist. Deleting " + 
                                eventName + 
                                " from component's event list.");
        }
    }
    eventNames = newList;
  }
  
  public override void Enter() 
  {
    foreach(string eventName in eventNames)
    {
      Messenger.Invoke(eventName);
    }
  }
}
