using UnityEngine;

public class Atlas : ReloadableMonoBehaviour
{
    internal struct SymbolImpl
    {
        public SymbolImpl(Symbol s)
        {
        
        }
    }
}
