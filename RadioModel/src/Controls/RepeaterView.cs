/*
 * A StackLayout that repeats a template once for each item of a bound sequence. Setting either
 * ItemsSource or ItemTemplate rebuilds all children. When the source reports changes, any change
 * of any kind rebuilds them again. The handler is moved off the old source, so a replaced
 * collection no longer drives this view.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace RadioModel.Controls
{
    /// <summary>
    /// A stack with one child per item of ItemsSource, built from ItemTemplate; it follows the
    /// changes of a collection that reports them.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), propertyChanged: OnItemsSourceChanged);

        /// <summary>
        /// Changing the template rebuilds too, so the two properties can be set in either order.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), propertyChanged: (view, o, n) => ((RepeaterView)view).Build());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (RepeaterView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= view.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += view.OnCollectionChanged;
            view.Build();
        }

        /// <summary>
        /// Adds, removes and resets all rebuild the whole stack from scratch; the event's details
        /// are not used.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Build();

        void Build()
        {
            Children.Clear();
            // Until both are set the stack stays empty; for example, a source bound before its
            // template yields no children until the template arrives.
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                // Each item gets its own new view from the template, with the item as its binding
                // context.
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
