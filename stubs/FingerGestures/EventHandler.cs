// Stand-in for FingerGestures' toolbox EventHandler<T> (replacement): the event type of the toolbox components.
public delegate void EventHandler<T>(T source);
