/*
 * Shows a plain message, or a message together with an exception.
 */
using System;

namespace AlmeRia.Data.Models;

public interface IMessagesShow
{
    void ShowMessageException(string message, Exception ex);
    void ShowMessage(string message);
}
