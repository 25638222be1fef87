/*
 * Something that subscribes to events while it lives: AddListeners on start, RemoveListeners on
 * dispose.
 */
public interface IEventManager
{
    void AddListeners();

    void RemoveListeners();
}
