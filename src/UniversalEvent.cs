/*
 * Acts as a configurable trigger that fires when isDisable is off, the UiZvezda mode equals
 * eventZvezda and, with isItem, the held item equals IdItm. StartAction then calls the public
 * method named methodEvent on the component named classForEvent of GObjectClass, using reflection.
 */
using UnityEngine;
using System.Reflection;
using System;
public class UniversalEvent : MonoBehaviour {
	public string classForEvent;
	public string methodEvent;
	public GameObject GObjectClass;
	public ZvezdaState eventZvezda;
	public bool isItem;
	public InvItems.IdItem IdItm = InvItems.IdItem.NullItem;
	public bool isDisable;
	public void CheckEvent(){
		if(!isDisable)
		if(Singleton<UiZvezda>.GetSingleton().stateUI ==eventZvezda){
			if(isItem){
				if(Singleton<UiZvezda>.GetSingleton().CurentIdItem == IdItm){
					StartAction();
				}
			}else{
				StartAction();
			}
		}
	}

	void StartAction(){
		Type myTestType = Type.GetType (classForEvent);
		
		ConstructorInfo   constructor   =   myTestType.GetConstructor (Type.EmptyTypes);
		object   generictype   =   constructor.Invoke (new   System.Object[0]);
		object myClass = GObjectClass.GetComponent(classForEvent);
		// GetMethod without binding flags finds public methods only, and the method is invoked
		// with no arguments.
		MethodInfo mi = myTestType.GetMethod(methodEvent);
		object hh = mi.Invoke(myClass,null);
	}
}
