using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Timers;
using Workshop.Client.Services;

namespace Workshop.Client.Features.Home
{
    public class GameHeader : ComponentBase, IDisposable
    {
        /// <summary>
        /// True only between StartTimer and StopTimer. The icon and tooltip choices read it, so it
        /// must change together with the timer.
        /// </summary>
        bool simulationInProgress = false;
        [Inject] IEmulationGameService game { get; set; }
        /// <summary>
        /// 0 is step mode and 1..3 are automatic speeds. It indexes the icon arrays and sets the
        /// timer interval, so values outside 0..3 break both.
        /// </summary>
        public int simulationSpeed = 0;

        /// <summary>
        /// Each sequence number passed to the builder must stay constant for its element and keep
        /// increasing through the method. Blazor's diff compares frames by these numbers, so
        /// renumbering or reusing one makes elements re-create or mismatch on re-render.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudTooltip>(0);
            __builder.AddAttribute(1, "Text", "Пошаговая симуляция");
            __builder.AddAttribute(2, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder.AddAttribute(3, "Placement", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Placement)(((int)(Placement)MudBlazor.Placement.Top))));
            __builder.AddAttribute(4, "Delay", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)500))));
            __builder.AddAttribute(5, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)1000))));
            // The four speed buttons differ only in the value passed to GetSpeedIcon,
            // GetSpeedColor and SetSpeed. Each button's index must match its position in the icon
            // arrays.
            __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudFab>(7);
            __builder2.AddAttribute(8, "StartIcon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((string)(GetSpeedIcon(0))));
            __builder2.AddAttribute(9, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(GetSpeedColor(0))));
            __builder2.AddAttribute(10, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Size)(Size.Small)));
            __builder2.AddAttribute(11, "Class", "mx-2");
            __builder2.AddAttribute(12, "DisableElevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder2.AddAttribute(13, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {SetSpeed(0);}));
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(14, "\r\n");
            __builder.OpenComponent<MudTooltip>(15);
            __builder.AddAttribute(16, "Text", "Медленная автосимуляция");
            __builder.AddAttribute(17, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder.AddAttribute(18, "Placement", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Placement)(((int)(Placement)MudBlazor.Placement.Top))));
            __builder.AddAttribute(19, "Delay", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)500))));
            __builder.AddAttribute(20, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)1000))));
            __builder.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudFab>(22);
            __builder2.AddAttribute(23, "StartIcon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((string)(GetSpeedIcon(1))));
            __builder2.AddAttribute(24, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(GetSpeedColor(1))));
            __builder2.AddAttribute(25, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Size)(Size.Small)));
            __builder2.AddAttribute(26, "Class", "mx-2");
            __builder2.AddAttribute(27, "DisableElevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder2.AddAttribute(28, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {SetSpeed(1);}));
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(29, "\r\n");
            __builder.OpenComponent<MudTooltip>(30);
            __builder.AddAttribute(31, "Text", "Средняя автосимуляция");
            __builder.AddAttribute(32, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder.AddAttribute(33, "Placement", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Placement)(((int)(Placement)MudBlazor.Placement.Top))));
            __builder.AddAttribute(34, "Delay", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)500))));
            __builder.AddAttribute(35, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)1000))));
            __builder.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudFab>(37);
            __builder2.AddAttribute(38, "StartIcon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((string)(GetSpeedIcon(2))));
            __builder2.AddAttribute(39, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(GetSpeedColor(2))));
            __builder2.AddAttribute(40, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Size)(Size.Small)));
            __builder2.AddAttribute(41, "Class", "mx-2");
            __builder2.AddAttribute(42, "DisableElevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder2.AddAttribute(43, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {SetSpeed(2);}));
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(44, "\r\n");
            __builder.OpenComponent<MudTooltip>(45);
            __builder.AddAttribute(46, "Text", "Быстрая автосимуляция");
            __builder.AddAttribute(47, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder.AddAttribute(48, "Placement", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Placement)(((int)(Placement)MudBlazor.Placement.Top))));
            __builder.AddAttribute(49, "Delay", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)500))));
            __builder.AddAttribute(50, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)1000))));
            __builder.AddAttribute(51, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudFab>(52);
            __builder2.AddAttribute(53, "StartIcon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((string)(GetSpeedIcon(3))));
            __builder2.AddAttribute(54, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(GetSpeedColor(3))));
            __builder2.AddAttribute(55, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Size)(Size.Small)));
            __builder2.AddAttribute(56, "Class", "mx-2");
            __builder2.AddAttribute(57, "DisableElevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder2.AddAttribute(58, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {SetSpeed(3);}));
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(59, "\r\n");
            __builder.OpenComponent<MudDivider>(60);
            __builder.AddAttribute(61, "Vertical", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder.CloseComponent();
            __builder.AddMarkupContent(62, "\r\n");
            __builder.OpenComponent<MudTooltip>(63);
            __builder.AddAttribute(64, "Text", "Открыть покупку");
            __builder.AddAttribute(65, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder.AddAttribute(66, "Placement", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Placement)(((int)(Placement)MudBlazor.Placement.Top))));
            __builder.AddAttribute(67, "Delay", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)500))));
            __builder.AddAttribute(68, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)1000))));
            __builder.AddAttribute(69, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudFab>(70);
            __builder2.AddAttribute(71, "StartIcon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((string)(Icons.Material.Filled.ArrowUpward)));
            __builder2.AddAttribute(72, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder2.AddAttribute(73, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Size)(Size.Small)));
            __builder2.AddAttribute(74, "Class", "ml-10 mr-2");
            __builder2.AddAttribute(75, "DisableElevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder2.AddAttribute(76, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {Buy();}));
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(77, "\r\n");
            __builder.OpenComponent<MudTooltip>(78);
            __builder.AddAttribute(79, "Text", "Открыть продажу");
            __builder.AddAttribute(80, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder.AddAttribute(81, "Placement", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Placement)(((int)(Placement)MudBlazor.Placement.Top))));
            __builder.AddAttribute(82, "Delay", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)500))));
            __builder.AddAttribute(83, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)1000))));
            __builder.AddAttribute(84, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudFab>(85);
            __builder2.AddAttribute(86, "StartIcon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((string)(Icons.Material.Filled.ArrowDownward)));
            __builder2.AddAttribute(87, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder2.AddAttribute(88, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Size)(Size.Small)));
            __builder2.AddAttribute(89, "Class", "ml-2 mr-10");
            __builder2.AddAttribute(90, "DisableElevation", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder2.AddAttribute(91, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => {Sell();}));
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(92, "\r\n");
            __builder.OpenComponent<MudDivider>(93);
            __builder.AddAttribute(94, "Vertical", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder.CloseComponent();
            __builder.AddMarkupContent(95, "\r\n");
            __builder.OpenComponent<MudTooltip>(96);
            __builder.AddAttribute(97, "Text", "Закрытых позиций");
            __builder.AddAttribute(98, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder.AddAttribute(99, "Placement", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Placement)(((int)(Placement)MudBlazor.Placement.Top))));
            __builder.AddAttribute(100, "Delay", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)500))));
            __builder.AddAttribute(101, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)1000))));
            __builder.AddAttribute(102, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudIcon>(103);
            __builder2.AddAttribute(104, "Icon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((string)(Icons.Material.Outlined.Book)));
            __builder2.AddAttribute(105, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Size)(Size.Small)));
            __builder2.AddAttribute(106, "Class", "ml-10 mr-1 mt-1");
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(107, "\r\n ");
            __builder.OpenComponent<MudText>(108);
            __builder.AddAttribute(109, "Typo", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Typo)(Typo.h6)));
            __builder.AddAttribute(110, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // Read from the service on every render. It refreshes only when the subscription
            // triggers StateHasChanged or a click event re-renders the component.
            __builder2.AddContent(111, game.PositionCount);
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(112, "\r\n ");
            __builder.OpenComponent<MudTooltip>(113);
            __builder.AddAttribute(114, "Text", "Итоговый результат");
            __builder.AddAttribute(115, "Color", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Color)(((int)(Color)MudBlazor.Color.Primary))));
            __builder.AddAttribute(116, "Placement", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((MudBlazor.Placement)(((int)(Placement)MudBlazor.Placement.Top))));
            __builder.AddAttribute(117, "Delay", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)500))));
            __builder.AddAttribute(118, "Duration", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((double)(((double)(int)1000))));
            __builder.AddAttribute(119, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<MudIcon>(120);
            __builder2.AddAttribute(121, "Icon", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((string)(Icons.Material.Outlined.Euro)));
            __builder2.AddAttribute(122, "Size", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Size)(Size.Small)));
            __builder2.AddAttribute(123, "Class", "ml-7 mr-1 mt-1");
            __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(124, "\r\n ");
            __builder.OpenComponent<MudText>(125);
            __builder.AddAttribute(126, "Typo", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((Typo)(Typo.h6)));
            __builder.AddAttribute(127, "Class", "mr-10");
            __builder.AddAttribute(128, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // Rendered with default formatting, in the same way as the position count above.
            __builder2.AddContent(129, game.TotalAmount);
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(130, "\r\n\r\n");
            __builder.OpenComponent<MudDivider>(131);
            __builder.AddAttribute(132, "Vertical", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck((bool)(true)));
            __builder.CloseComponent();
        }


        /// <summary>
        /// The game service calls GameStateChanged whenever its state changes, so the position
        /// count and total shown here refresh without user input.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            game.Subscribe(GameStateChanged);
        }

        /// <summary>
        /// A header that is gone neither listens to the game nor keeps a running timer.
        /// </summary>
        public void Dispose()
        {
            game.Unsubscribe(GameStateChanged);
            timer?.Dispose();
        }

        /// <summary>
        /// This opens a sell position at the game's current state. The header keeps no state of its
        /// own about positions.
        /// </summary>
        void Sell()
        {
            game.OpenSellPosition();
        }

        /// <summary>
        /// This opens a buy position. The displayed counters update through the subscription, not
        /// here.
        /// </summary>
        void Buy()
        {
            game.OpenBuyPosition();
        }

        /// <summary>
        /// This is called by the game service, which may happen outside a Blazor event handler. A
        /// render is therefore requested here and is not left to the framework.
        /// </summary>
        void GameStateChanged()
        {
            this.StateHasChanged();
        }

        /// <summary>
        /// Runs one simulation step. When EmulateM5 returns true while an automatic speed is
        /// selected, ToggleEmulation stops the running timer, so auto mode ends on its own. In step
        /// mode (speed 0) the result is ignored and the next click simply runs one more step.
        /// </summary>
        void Emulate()
        {
            if (game.EmulateM5() && simulationSpeed != 0)
            {
                ToggleEmulation();
                // The game rendered this header before the timer stopped, so the icons are drawn again.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Every branch currently yields Color.Primary, so the speed buttons look the same in every
        /// state. Only the icon from GetSpeedIcon tells the selected speed apart.
        /// </summary>
        public MudBlazor.Color GetSpeedColor(int speed)
        {
            if (simulationInProgress)
            {
                return Color.Primary;
            }
            if (speed <= simulationSpeed)
            {
                return Color.Primary;
            }
            return Color.Primary;
        }

        /// <summary>
        /// Handles all four speed buttons. Clicking the already selected speed toggles it: a
        /// running timer is paused, and a stopped one is started again, or takes a single step at
        /// speed 0. Clicking a different speed stores it first, because ToggleEmulation and
        /// StartTimer read simulationSpeed to choose between a single step and a timer, and to size
        /// the interval.
        /// </summary>
        public void SetSpeed(int speed)
        {
            if (simulationSpeed != speed)
            {
                simulationSpeed = speed;
                if (!simulationInProgress)
                {
                    ToggleEmulation();
                }
                else
                {
                    // Switching to step mode while auto runs only stops the timer. It does not
                    // take a step at the same moment.
                    if (speed == 0)
                    {
                        ToggleEmulation();

                    }
                    else
                    {
                        // The first call stops the old timer and the second starts a new one, so
                        // the new interval is used at once. The order matters: a single call would
                        // only pause.
                        ToggleEmulation();
                        ToggleEmulation();
                    }
                }
            }
            else
            {
                ToggleEmulation();
            }
        }

        /// <summary>
        /// Start or stop depends on the timer's Enabled flag, not on simulationInProgress. Before
        /// the first start the field is null, so that case is treated as stopped.
        /// </summary>
        public void ToggleEmulation()
        {
            if (timer != null && timer.Enabled)
            {
                StopTimer();
            }
            else
            {
                // Speed 0 never creates a timer. Each toggle in that mode is exactly one Emulate
                // call.
                if (simulationSpeed > 0)
                {
                    StartTimer();
                }
                else
                {
                    Emulate();
                }
            }
        }


        /// <summary>
        /// The interval shrinks by 400 ms for each speed level: speed 1 gives 1100 ms, speed 2
        /// gives 700 ms and speed 3 gives 300 ms. Speed 0 would give 1500 ms, but ToggleEmulation
        /// only calls this method when the speed is above 0. simulationInProgress is set before the
        /// timer is enabled, so the icons already show the paused state when the first tick
        /// renders.
        /// </summary>
        public void StartTimer()
        {
            simulationInProgress = true;
            // A speed above 3 would make the interval zero or negative, and System.Timers.Timer
            // rejects that with an exception. Speeds stay in 0..3 only because the buttons pass
            // those values.
            int interval = 1500 - 400 * simulationSpeed;
            timer = new System.Timers.Timer(interval);
            timer.Elapsed += CountDownTimer;
            timer.Enabled = true;
        }

        /// <summary>
        /// speed must be 0..3, matching the four entries in each array. Other values throw
        /// IndexOutOfRangeException. The selected speed shows a pause icon while running, the
        /// rounded style when stopped, and the others always use the two-tone style.
        /// </summary>
        public string GetSpeedIcon(int speed)
        {
            string[] icons = new[] { Icons.Material.Rounded.Snowshoeing, Icons.Material.Rounded.LooksOne, Icons.Material.Rounded.LooksTwo, Icons.Material.Rounded.Looks3 };
            string[] twoToneIcons = new[] { Icons.Material.TwoTone.Snowshoeing, Icons.Material.TwoTone.LooksOne, Icons.Material.TwoTone.LooksTwo, Icons.Material.TwoTone.Looks3 };
            // This check must come before the plain equality test. Otherwise the selected button
            // would never show the pause icon.
            if (simulationInProgress && speed == simulationSpeed)
            {
                return Icons.Material.Outlined.Pause;
            }
            if (speed == simulationSpeed)
            {
                return icons[speed];
            }
            return twoToneIcons[speed];
        }

        public string GetSimulationTooltip()
        {
            if (simulationInProgress)
            {
                return $"Остановить симуляцию";
            }
            else
            {
                return $"Начать симуляцию";
            }
        }

        /// <summary>
        /// This disables and releases the timer. The next start replaces it with a new one.
        /// </summary>
        public void StopTimer()
        {
            timer.Enabled = false;
            timer.Dispose();
            simulationInProgress = false;
        }

        private System.Timers.Timer timer;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread. InvokeAsync moves Emulate
        /// onto the component's dispatcher, so game calls and StateHasChanged run where Blazor
        /// expects them.
        /// </summary>
        public void CountDownTimer(object source, ElapsedEventArgs e)
        {
            InvokeAsync(Emulate);
        }
    }
}
