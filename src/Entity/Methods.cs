/*
 * Holds a controller name and the action names allowed on it. SetMainController sets the
 * controller only when none is set, so a value given explicitly is kept.
 */
using System.Collections.Generic;


namespace DynamicPermissions.DynamicPermissions.Entity
{
    public class Methods
    {
        public string Controller { get; set; }

        public List<string> Actions { get; set; }

        public Methods()
        {
            Actions = new List<string>();
        }

        public void SetMainController(string controller)
        {
            if (Controller == null)
            {
                Controller = controller;
            }

        }
    }
}
