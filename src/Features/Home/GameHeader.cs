/*
 * Renders a MudBlazor toolbar for an emulated trading game and drives its simulation. Four speed
 * buttons call SetSpeed, which goes through ToggleEmulation. At speed 0 that runs one step of
 * game.EmulateM5; at speeds 1 to 3 it starts a System.Timers.Timer that repeats the step. Timer
 * ticks arrive off the render thread and are passed back through InvokeAsync before Emulate runs.
 * Buy and sell buttons forward to the injected game service, and the position count and total
 * amount are read from it on every render; change notifications from the game are subscribed on
 * initialization and dropped, with the timer, on disposal.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Timers;
using Workshop.Client.Services;

namespace Workshop.Client.Features.Home
{
    public class GameHeader : ComponentBase, IDisposable
    {
        /// <summary>
        /// Set to true in StartTimer and back to false in StopTimer. GetSpeedIcon reads it to show
        /// the pause icon on the running speed.
        /// </summary>
        bool simulationInProgress = false;
        /// <summary>
        /// Shared game state; every trade button and readout in the render tree either calls it or
        /// reads from it.
        /// </summary>
        [Inject] IEmulationGameService game { get; set; }
        /// <summary>
        /// 0 means single steps and 1 to 3 mean timed runs. Only the four buttons set it, which
        /// keeps it inside the icon arrays in GetSpeedIcon and keeps the timer interval positive.
        /// </summary>
        public int simulationSpeed = 0;

        /// <summary>
        /// Blazor's diffing uses the fixed sequence numbers to match frames between renders, so
        /// keep each one unique and in source order when you add or move elements. The child
        /// fragments are lambdas, so GetSpeedIcon and GetSpeedColor run on every render and pick up
        /// the current speed and timer state.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTooltip>(0);
            builder.AddAttribute(1, "Text", "Пошаговая симуляция");
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "Placement", Placement.Top);
            builder.AddAttribute(4, "Delay", 500.0);
            builder.AddAttribute(5, "Duration", 1000.0);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => {
            content.OpenComponent<MudFab>(7);
            // Index 0 is the single-step button. Like the other three, its icon is rounded,
            // two-tone or pause depending on the speed and timer state.
            content.AddAttribute(8, "StartIcon", GetSpeedIcon(0));
            content.AddAttribute(9, "Color", GetSpeedColor(0));
            content.AddAttribute(10, "Size", Size.Small);
            content.AddAttribute(11, "Class", "mx-2");
            content.AddAttribute(12, "DropShadow", false);
            // The callback is created with this as its receiver, so Blazor re-renders the header
            // after the click and the new icons appear.
            content.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetSpeed(0)));
            content.CloseComponent();
            }
            ));
            builder.CloseComponent();
            // The line breaks between siblings come out as text nodes, the same as in hand-written
            // markup.
            builder.AddMarkupContent(14, "\r\n");
            builder.OpenComponent<MudTooltip>(15);
            builder.AddAttribute(16, "Text", "Медленная автосимуляция");
            builder.AddAttribute(17, "Color", Color.Primary);
            builder.AddAttribute(18, "Placement", Placement.Top);
            builder.AddAttribute(19, "Delay", 500.0);
            builder.AddAttribute(20, "Duration", 1000.0);
            builder.AddAttribute(21, "ChildContent", (RenderFragment)(content => {
            content.OpenComponent<MudFab>(22);
            content.AddAttribute(23, "StartIcon", GetSpeedIcon(1));
            content.AddAttribute(24, "Color", GetSpeedColor(1));
            content.AddAttribute(25, "Size", Size.Small);
            content.AddAttribute(26, "Class", "mx-2");
            content.AddAttribute(27, "DropShadow", false);
            content.AddAttribute(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetSpeed(1)));
            content.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(29, "\r\n");
            builder.OpenComponent<MudTooltip>(30);
            builder.AddAttribute(31, "Text", "Средняя автосимуляция");
            builder.AddAttribute(32, "Color", Color.Primary);
            builder.AddAttribute(33, "Placement", Placement.Top);
            builder.AddAttribute(34, "Delay", 500.0);
            builder.AddAttribute(35, "Duration", 1000.0);
            builder.AddAttribute(36, "ChildContent", (RenderFragment)(content => {
            content.OpenComponent<MudFab>(37);
            content.AddAttribute(38, "StartIcon", GetSpeedIcon(2));
            content.AddAttribute(39, "Color", GetSpeedColor(2));
            content.AddAttribute(40, "Size", Size.Small);
            content.AddAttribute(41, "Class", "mx-2");
            content.AddAttribute(42, "DropShadow", false);
            content.AddAttribute(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetSpeed(2)));
            content.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(44, "\r\n");
            builder.OpenComponent<MudTooltip>(45);
            builder.AddAttribute(46, "Text", "Быстрая автосимуляция");
            builder.AddAttribute(47, "Color", Color.Primary);
            builder.AddAttribute(48, "Placement", Placement.Top);
            builder.AddAttribute(49, "Delay", 500.0);
            builder.AddAttribute(50, "Duration", 1000.0);
            builder.AddAttribute(51, "ChildContent", (RenderFragment)(content => {
            content.OpenComponent<MudFab>(52);
            content.AddAttribute(53, "StartIcon", GetSpeedIcon(3));
            content.AddAttribute(54, "Color", GetSpeedColor(3));
            content.AddAttribute(55, "Size", Size.Small);
            content.AddAttribute(56, "Class", "mx-2");
            content.AddAttribute(57, "DropShadow", false);
            content.AddAttribute(58, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetSpeed(3)));
            content.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(59, "\r\n");
            // Vertical dividers split the toolbar into speed controls, trade buttons and readouts.
            builder.OpenComponent<MudDivider>(60);
            builder.AddAttribute(61, "Vertical", true);
            builder.CloseComponent();
            builder.AddMarkupContent(62, "\r\n");
            builder.OpenComponent<MudTooltip>(63);
            builder.AddAttribute(64, "Text", "Открыть покупку");
            builder.AddAttribute(65, "Color", Color.Primary);
            builder.AddAttribute(66, "Placement", Placement.Top);
            builder.AddAttribute(67, "Delay", 500.0);
            builder.AddAttribute(68, "Duration", 1000.0);
            builder.AddAttribute(69, "ChildContent", (RenderFragment)(content => {
            content.OpenComponent<MudFab>(70);
            content.AddAttribute(71, "StartIcon", Icons.Material.Filled.ArrowUpward);
            content.AddAttribute(72, "Color", Color.Primary);
            content.AddAttribute(73, "Size", Size.Small);
            content.AddAttribute(74, "Class", "ml-10 mr-2");
            content.AddAttribute(75, "DropShadow", false);
            // This only forwards to the service. The EventCallback re-renders the header
            // afterwards, so the count and total are read again.
            content.AddAttribute(76, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Buy()));
            content.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(77, "\r\n");
            builder.OpenComponent<MudTooltip>(78);
            builder.AddAttribute(79, "Text", "Открыть продажу");
            builder.AddAttribute(80, "Color", Color.Primary);
            builder.AddAttribute(81, "Placement", Placement.Top);
            builder.AddAttribute(82, "Delay", 500.0);
            builder.AddAttribute(83, "Duration", 1000.0);
            builder.AddAttribute(84, "ChildContent", (RenderFragment)(content => {
            content.OpenComponent<MudFab>(85);
            content.AddAttribute(86, "StartIcon", Icons.Material.Filled.ArrowDownward);
            content.AddAttribute(87, "Color", Color.Primary);
            content.AddAttribute(88, "Size", Size.Small);
            content.AddAttribute(89, "Class", "ml-2 mr-10");
            content.AddAttribute(90, "DropShadow", false);
            content.AddAttribute(91, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Sell()));
            content.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(92, "\r\n");
            builder.OpenComponent<MudDivider>(93);
            builder.AddAttribute(94, "Vertical", true);
            builder.CloseComponent();
            builder.AddMarkupContent(95, "\r\n");
            builder.OpenComponent<MudTooltip>(96);
            builder.AddAttribute(97, "Text", "Закрытых позиций");
            builder.AddAttribute(98, "Color", Color.Primary);
            builder.AddAttribute(99, "Placement", Placement.Top);
            builder.AddAttribute(100, "Delay", 500.0);
            builder.AddAttribute(101, "Duration", 1000.0);
            builder.AddAttribute(102, "ChildContent", (RenderFragment)(content => {
            content.OpenComponent<MudIcon>(103);
            content.AddAttribute(104, "Icon", Icons.Material.Outlined.Book);
            content.AddAttribute(105, "Size", Size.Small);
            content.AddAttribute(106, "Class", "ml-10 mr-1 mt-1");
            content.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(107, "\r\n ");
            builder.OpenComponent<MudText>(108);
            builder.AddAttribute(109, "Typo", Typo.h6);
            builder.AddAttribute(110, "ChildContent", (RenderFragment)(content => {
            // Read fresh on each render. Between clicks, the value on screen changes only when
            // GameStateChanged triggers a render.
            content.AddContent(111, game.PositionCount);
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(112, "\r\n ");
            builder.OpenComponent<MudTooltip>(113);
            builder.AddAttribute(114, "Text", "Итоговый результат");
            builder.AddAttribute(115, "Color", Color.Primary);
            builder.AddAttribute(116, "Placement", Placement.Top);
            builder.AddAttribute(117, "Delay", 500.0);
            builder.AddAttribute(118, "Duration", 1000.0);
            builder.AddAttribute(119, "ChildContent", (RenderFragment)(content => {
            content.OpenComponent<MudIcon>(120);
            content.AddAttribute(121, "Icon", Icons.Material.Outlined.Euro);
            content.AddAttribute(122, "Size", Size.Small);
            content.AddAttribute(123, "Class", "ml-7 mr-1 mt-1");
            content.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(124, "\r\n ");
            builder.OpenComponent<MudText>(125);
            builder.AddAttribute(126, "Typo", Typo.h6);
            builder.AddAttribute(127, "Class", "mr-10");
            builder.AddAttribute(128, "ChildContent", (RenderFragment)(content => {
            content.AddContent(129, game.TotalAmount);
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(130, "\r\n\r\n");
            builder.OpenComponent<MudDivider>(131);
            builder.AddAttribute(132, "Vertical", true);
            builder.CloseComponent();
        }


        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Runs after injection has set game. Dispose later removes the same method, so
            // notifications stop once the header is gone.
            game.Subscribe(GameStateChanged);
        }

        /// <summary>
        /// A header that is gone neither listens to the game nor keeps a running timer.
        /// </summary>
        public void Dispose()
        {
            // The method group converts to a delegate equal to the one passed to Subscribe,
            // because delegate equality compares target and method.
            game.Unsubscribe(GameStateChanged);
            // The null check covers a header that was never set to a timed speed.
            timer?.Dispose();
        }

        void Sell()
        {
            game.OpenSellPosition();
        }

        void Buy()
        {
            game.OpenBuyPosition();
        }

        void GameStateChanged()
        {
            // Queues a re-render so the readouts pick up the game's new state.
            this.StateHasChanged();
        }

        void Emulate()
        {
            // With speed 0, this runs once per click and stops nothing. On a timer tick, a true
            // result from EmulateM5 calls ToggleEmulation while the timer is enabled, which stops
            // it; a false result leaves the timer ticking.
            if (game.EmulateM5() && simulationSpeed != 0)
            {
                ToggleEmulation();
                // The game rendered this header before the timer stopped, so the icons are drawn again.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Each branch returns Color.Primary, so the four speed buttons differ only by icon.
        /// </summary>
        public Color GetSpeedColor(int speed)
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
        /// Example: running at speed 1, a click on 3 sets the speed to 3. The first toggle stops
        /// the 1100 ms timer and the second starts a 300 ms one. A click on the running speed falls
        /// to the last branch and pauses, a second click on it resumes, and a click on 0 while idle
        /// at 0 runs one step.
        /// </summary>
        public void SetSpeed(int speed)
        {
            if (simulationSpeed != speed)
            {
                simulationSpeed = speed;
                if (!simulationInProgress)
                {
                    // Not running: the toggle starts a timer at the new speed, or runs one step if
                    // the new speed is 0.
                    ToggleEmulation();
                }
                else
                {
                    if (speed == 0)
                    {
                        // Switching to 0 while running only stops the timer; no step is taken.
                        ToggleEmulation();

                    }
                    else
                    {
                        // Stop first, then start, so the old timer is disposed before a new one is
                        // built with the new speed's interval.
                        ToggleEmulation();
                        ToggleEmulation();
                    }
                }
            }
            else
            {
                // The same speed was clicked again, so this pauses when running, and resumes or
                // steps once when not.
                ToggleEmulation();
            }
        }

        public void ToggleEmulation()
        {
            // StopTimer disables the timer before disposing it and leaves the field set, so a
            // stopped timer reads as not enabled and the else branch runs.
            if (timer != null && timer.Enabled)
            {
                StopTimer();
            }
            else
            {
                // Speed 0 never gets a timer; it makes exactly one Emulate call.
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


        public void StartTimer()
        {
            simulationInProgress = true;
            // Speed 1 gives 1500 − 400 = 1100 ms, 2 gives 700 ms and 3 gives 300 ms. A speed of 4
            // or more would give zero or less, which the Timer constructor rejects.
            int interval = 1500 - 400 * simulationSpeed;
            // Each start builds a fresh timer, since StopTimer disposed the previous one.
            // AutoReset defaults to true, so it keeps firing until stopped.
            timer = new System.Timers.Timer(interval);
            timer.Elapsed += OnTimerElapsed;
            timer.Enabled = true;
        }

        public string GetSpeedIcon(int speed)
        {
            string[] icons = new[] { Icons.Material.Rounded.Snowshoeing, Icons.Material.Rounded.LooksOne, Icons.Material.Rounded.LooksTwo, Icons.Material.Rounded.Looks3 };
            string[] twoToneIcons = new[] { Icons.Material.TwoTone.Snowshoeing, Icons.Material.TwoTone.LooksOne, Icons.Material.TwoTone.LooksTwo, Icons.Material.TwoTone.Looks3 };
            // The running speed shows a pause icon, so its button reads as stop.
            if (simulationInProgress && speed == simulationSpeed)
            {
                return Icons.Material.Outlined.Pause;
            }
            // The selected but idle speed gets the rounded icon and the others the two-tone one;
            // both arrays are indexed by speed, which is valid for 0 to 3.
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
            // Assumes timer is non-null. ToggleEmulation, the only caller shown, checks this
            // first.
            timer.Enabled = false;
            timer.Dispose();
            // Cleared so that the next render drops the pause icon and the next toggle starts
            // rather than stops.
            simulationInProgress = false;
        }

        private System.Timers.Timer timer;
        public void OnTimerElapsed(object source, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread. InvokeAsync runs Emulate on the component's
            // dispatcher, so the game calls and StateHasChanged happen there rather than on the
            // timer's thread.
            InvokeAsync(Emulate);
        }
    }
}
