/*
 * Form contract for adding, editing and excluding by index, which extends message display; T is
 * contravariant and is used only as InitializeEdit's input.
 */
namespace AlmeRia.Data.Models;

public interface IFormActionsEditable<in T, out O>:IMessagesShow
{
    void Add(bool showMsgBox = true);
    void Edit();
    void Exclude(int index);
    void InitializeAdd();
    void InitializeEdit(T projects);
}
