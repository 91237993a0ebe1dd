// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ElementTemplate, DataTemplate, DataTemplateSelector,
// DataTemplateExtensions, Command and Command<T>.
using System.Windows.Input;

namespace Microsoft.Maui.Controls
{
    /// <summary>Makes elements on request.</summary>
    public class ElementTemplate
    {
        Func<object> loadTemplate;

        /// <summary>Creates a template with no content yet (the XAML loader sets <see cref="LoadTemplate"/>).</summary>
        public ElementTemplate()
        {
        }

        /// <summary>Creates a template that makes an instance of <paramref name="type"/>.</summary>
        public ElementTemplate(Type type)
        {
            ArgumentNullException.ThrowIfNull(type);
            Type = type;
            loadTemplate = () => Activator.CreateInstance(type);
        }

        /// <summary>Creates a template that makes its content with <paramref name="loadTemplate"/>.</summary>
        public ElementTemplate(Func<object> loadTemplate) => this.loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate));

        /// <summary>The function that makes the content.</summary>
        public Func<object> LoadTemplate
        {
            get => loadTemplate;
            set => loadTemplate = value;
        }

        /// <summary>The type made, when the template was created from a type.</summary>
        internal Type Type { get; }

        /// <summary>Makes a new content.</summary>
        public object CreateContent()
        {
            if (loadTemplate == null)
                throw new InvalidOperationException("LoadTemplate should not be null");
            if (this is DataTemplateSelector)
                throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
            return loadTemplate();
        }
    }

    /// <summary>Makes the view of a data item.</summary>
    public class DataTemplate : ElementTemplate
    {
        /// <summary>Creates an empty template.</summary>
        public DataTemplate()
        {
        }

        /// <summary>Creates a template that makes an instance of <paramref name="type"/>.</summary>
        public DataTemplate(Type type) : base(type)
        {
        }

        /// <summary>Creates a template that makes its content with <paramref name="loadTemplate"/>.</summary>
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate)
        {
        }
    }

    /// <summary>Picks the template of an item.</summary>
    public abstract class DataTemplateSelector : DataTemplate
    {
        /// <summary>The template of <paramref name="item"/>; a selector's result is never a selector.</summary>
        public DataTemplate SelectTemplate(object item, BindableObject container)
        {
            var result = OnSelectTemplate(item, container);
            return result is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : result;
        }

        /// <summary>Picks the template of <paramref name="item"/>.</summary>
        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    /// <summary>Template helpers.</summary>
    public static class DataTemplateExtensions
    {
        /// <summary>The template chosen for <paramref name="item"/> (a selector picks), or the template itself.</summary>
        public static DataTemplate SelectDataTemplate(this DataTemplate self, object item, BindableObject container) =>
            self is DataTemplateSelector selector ? selector.SelectTemplate(item, container) : self;

        /// <summary>Makes the content for <paramref name="item"/>.</summary>
        public static object CreateContent(this DataTemplate self, object item, BindableObject container) =>
            self.SelectDataTemplate(item, container).CreateContent();
    }

    /// <summary>A command made of an action and an optional condition.</summary>
    public class Command : ICommand
    {
        readonly Action<object> execute;
        readonly Func<object, bool> canExecute;

        /// <summary>Creates a command running <paramref name="execute"/> with the parameter.</summary>
        public Command(Action<object> execute) => this.execute = execute ?? throw new ArgumentNullException(nameof(execute));

        /// <summary>Creates a command running <paramref name="execute"/>.</summary>
        public Command(Action execute) : this(execute == null ? null : _ => execute())
        {
        }

        /// <summary>Creates a command running <paramref name="execute"/> when <paramref name="canExecute"/> allows.</summary>
        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute) =>
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));

        /// <summary>Creates a command running <paramref name="execute"/> when <paramref name="canExecute"/> allows.</summary>
        public Command(Action execute, Func<bool> canExecute) : this(execute == null ? null : _ => execute(), canExecute == null ? null : _ => canExecute())
        {
        }

        /// <summary>Raised when <see cref="CanExecute"/> may give another answer.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>Whether the command can run now.</summary>
        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        /// <summary>Runs the command.</summary>
        public void Execute(object parameter) => execute(parameter);

        /// <summary>Raises <see cref="CanExecuteChanged"/>.</summary>
        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A command whose parameter is a <typeparamref name="T"/>.</summary>
    public sealed class Command<T> : Command
    {
        /// <summary>Creates a command running <paramref name="execute"/>.</summary>
        public Command(Action<T> execute) : base(o => execute(Cast(o)), o => IsValid(o))
        {
            ArgumentNullException.ThrowIfNull(execute);
        }

        /// <summary>Creates a command running <paramref name="execute"/> when <paramref name="canExecute"/> allows.</summary>
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(Cast(o)), o => IsValid(o) && canExecute(Cast(o)))
        {
            ArgumentNullException.ThrowIfNull(execute);
            ArgumentNullException.ThrowIfNull(canExecute);
        }

        static T Cast(object o) => o == null ? default : (T)o;

        static bool IsValid(object o) => o is T || o == null && (!typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null);
    }
}
