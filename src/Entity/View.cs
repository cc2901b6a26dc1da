/*
 * Extends a controller-and-actions entry with dependent entries that are granted together with it.
 * It also holds a fixed table of the action names that each CRUD right adds.
 */
using System.Collections.Generic;


namespace DynamicPermissions.DynamicPermissions.Entity
{
    /// <summary>
    /// Сейчас это по факту разрешения на "Действие"
    /// </summary>
    public class View : Methods 
    {
        public IEnumerable<Methods> DependentMethods { get; set; }

        private static readonly Dictionary<RightTypes, string[]> DefaultMethods = new Dictionary<RightTypes, string[]> {
                                                                                            {RightTypes.Read, new[] {"Index", "Details"}},
                                                                                            {RightTypes.Create, new[] {"Create"}},
                                                                                            {RightTypes.Edit, new[] {"Edit"}},
                                                                                            {RightTypes.Delete, new[] {"Delete", "DeleteConfirmed"}}};

        public View()
        {
            DependentMethods = new Methods[0];
        }

        public void AddDefaultMethods(RightTypes rightType)
        {
            // Every RightTypes value has an entry in the table, so granting Read appends Index and
            // Details to Actions.
            var defaultMethods = DefaultMethods[rightType];
            Actions.AddRange(defaultMethods);
        }


        /// <summary>
        /// Hides the base method. It sets this entry's controller only when it is unset, then
        /// passes that controller to each dependent entry that has none, so dependent entries can
        /// leave out their controller in the config.
        /// </summary>
        new public void SetMainController(string controller)
        {
            if (Controller == null)
            {
                Controller = controller;
            }
            foreach (var dependentMethod in DependentMethods)
            {
                dependentMethod.SetMainController(Controller);
            }
        }
    }
}
