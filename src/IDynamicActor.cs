/*
 * Actors that list their named actions and perform one when a Dispatcher asks.
 */
using System.Collections.Generic;

public interface IDynamicActor {
    IEnumerable<string> ListDynamicActions();
    void DoAction(Dispatcher sender, string action);
}
