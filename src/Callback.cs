/// <summary>
/// Generic delegate taking one argument of type T and returning nothing.
/// </summary>
public delegate void Callback<T>( T arg1 );
