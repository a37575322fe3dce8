/// <summary>
/// Delegate signatures for callbacks that take zero to three boxed objects or one to three doubles;
/// EventHandle_4 adds an optional delay and step count that default to 0 and 50.
/// </summary>
public delegate void EventHandle(object args);
public delegate void EventHandle_2(object args, object args1);
public delegate void EventHandle_3(object args, object args1, object args2);
public delegate void TestEvent ();
public delegate void _EventHandler();
public delegate void EventHandle_4(double args , float delay = 0 , long steps = 50);
public delegate void EventHandle_5(double args , double args1);
public delegate void EventHandle_6(double args , double args1 , double args2);
public delegate void FacebookMyData();
