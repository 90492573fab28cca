using FairyGUI;
using UnityEngine;

// The callbacks that InputManager keeps for polled input and UI touches. Positions are screen
// positions as Input.mousePosition gives them; button is 0 left, 1 right, 2 middle.

public delegate void OnUITouchCallBack(GObject target);

public delegate void MouseDownCallback(int button, Vector3 pos);

public delegate void MouseUpCallback(int button, Vector3 pos);

public delegate void MouseCallback(int button, Vector3 pos, float deltaX, float deltaY, float deltaTime);

public delegate void ZoomCallback(float delta, float deltaTime);

public delegate void KeyCallback(KeyCode key);

public delegate void KeyDownCallback(KeyCode key);
