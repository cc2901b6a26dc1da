using System.Collections.Generic;
using System.Linq;
using SystemExt;


namespace DynamicPermissions.DynamicPermissions.Entity
{
    /// <summary>
    /// Пункты меню, кот. лежат в json конфиге приложения
    /// </summary>
    public class ModuleItem
    {
        /// <summary>
        /// Права на Controller-ы или Actions
        /// </summary>
        public Dictionary<string, View> Rights = new Dictionary<string, View>();
        /// <summary>
        /// Built on the first GetRights call; later changes to Rights or MainController do not
        /// reach it.
        /// </summary>
        private Dictionary<RightTypes, View> _dictRights;
        public string Name { get; set; }
        public IEnumerable<ModuleItem> Childs { get; set; }
        /// <summary>
        /// Главный контроллер. Пока в конфиге указываем главный контроллер вместо указания его в каждом Right
        /// </summary>
        public string MainController { get; set; }
        public override string ToString()
        {
            return string.Format("Name = '{0}' Controller = '{1}'", Name, MainController);
        }

        /// <summary>
        /// Pushes MainController into every View that has no controller of its own, and from there
        /// into its dependent methods.
        /// </summary>
        public void SetMainController()
        {
            foreach (var right in Rights.Values)
            {
                right.SetMainController(MainController);
            }  
        }

        public Dictionary<RightTypes, View> GetRights()
        {
            if(_dictRights == null)
            {
                // Keys of Rights are parsed by name into RightTypes values.
                _dictRights = Rights.ToDictionary(el => el.Key.Parse<RightTypes>(), el => el.Value);
                // A right missing from the config gets an empty View on MainController, so its
                // default actions still apply when it is granted.
                foreach (RightTypes right in System.Enum.GetValues(typeof(RightTypes)))
                {
                    if (!_dictRights.ContainsKey(right))
                    {
                        _dictRights.Add(right, new View {Controller = MainController});
                    }
                }
            }
            return _dictRights;
        }
    }
}
