/*
 * Holds a script body and an on/off flag, with no defaults or behaviour of its own.
 */
using System;

namespace LordaVio.Shared.Domain.ViewModels
{
    public class AddScriptDoocaViewModel
    {
        public string Body { get; set; }

        public Boolean Active { get; set; }
    }
}
