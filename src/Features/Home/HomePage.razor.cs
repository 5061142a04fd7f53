/*
 * Renders the home page of the emulation game from MudBlazor components built in code: a left
 * column with two price charts and a right column with tabbed positions, statistics and a message
 * log. OnInitialized subscribes to the injected game service, starts a new game and builds each
 * chart's properties from the service's m5 and m60 series. The charts are then reached through
 * component references captured while rendering. A service notification either tells both charts
 * their model changed or rerenders the whole page, and Dispose removes both subscriptions.
 */
namespace Workshop.Client.Features.Home
{
	using System;
	using Workshop.Domain;
	using global::Workshop.Client.Components.Chart;
	using global::Workshop.Client.Services;
	using Microsoft.AspNetCore.Components;
	using Microsoft.AspNetCore.Components.Rendering;
	using MudBlazor;

	[Route("/")]
	public class HomePage : ComponentBase, IDisposable
	{
		/// <summary>
		/// Filled in OnInitialized, which runs before the first render, so each Chart is created
		/// with non-null props.
		/// </summary>
		private ChartProps? propsM5;
		private ChartProps? propsH1;
		/// <summary>
		/// Set by component reference capture while rendering, so both stay null until the first
		/// render has finished; every use goes through ?. for that reason.
		/// </summary>
		private Chart? chartM5;
		private Chart? chartH1;

		[Inject]
		private IEmulationGameService game { get; set; } = default!;

		/// <summary>
		/// Makes the paper 20 px wider than the chart it holds: with chartWidth 600 the style is
		/// width:620px;height:100%;.
		/// </summary>
		private string chartStyle => $"width:{chartWidth + 20}px;height:100%;";

		/// <summary>
		/// Each padding is used twice, in the service's GetRange call and as the chart's Padding
		/// parameter, so the two uses stay in step.
		/// </summary>
		private uint padding5 = 10;
		private uint padding60 = 30;

		/// <summary>
		/// Both charts begin at timestamp 0; the bar limits, 100 for the m5 chart and 50 for the
		/// m60 chart, go to both GetRange and ChartProps.
		/// </summary>
		private Timestamp start = Timestamp.From(0);
		private uint maxBarsM5 = 100;
		private uint maxBarsH1 = 50;
		private uint chartWidth = 600;

		/// <summary>
		/// The sequence numbers are constant literals so the renderer can match frames between
		/// renders. Numbers inside a nested RenderFragment belong to that fragment, which is why
		/// RenderChartPaper can emit the same numbers for both charts.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudGrid>(0);
			builder.AddAttribute(1, "Class", "py-2");
			builder.AddAttribute(2, "Spacing", 2);
			builder.AddAttribute(3, "ChildContent", (RenderFragment)(page =>
			{
				page.OpenComponent<MudItem>(4);
				page.AddAttribute(5, "xs", 12);
				page.AddAttribute(6, "ChildContent", (RenderFragment)(row =>
				{
					row.OpenComponent<MudGrid>(7);
					row.AddAttribute(8, "ChildContent", (RenderFragment)(columns =>
					{
						RenderChartsColumn(columns);
						RenderInfoColumn(columns);
					}));
					row.CloseComponent();
				}));
				page.CloseComponent();

				// A second full-width grid item with no content.
				page.OpenComponent<MudItem>(114);
				page.AddAttribute(115, "xs", 12);
				page.CloseComponent();
			}));
			builder.CloseComponent();
		}

		private void RenderChartsColumn(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudItem>(9);
			builder.AddAttribute(10, "xs", 6);
			builder.AddAttribute(11, "Class", "d-flex align-right justify-right");
			builder.AddAttribute(12, "ChildContent", (RenderFragment)(column =>
			{
				column.OpenComponent<MudSpacer>(13);
				column.CloseComponent();

				column.OpenComponent<MudGrid>(15);
				column.AddAttribute(16, "Spacing", 1);
				column.AddAttribute(17, "ChildContent", (RenderFragment)(charts =>
				{
					charts.OpenComponent<MudItem>(18);
					charts.AddAttribute(19, "xs", 12);
					charts.AddAttribute(20, "ChildContent", (RenderFragment)(item =>
						RenderChartPaper(item, propsM5, padding5, "M5", 20, chart => chartM5 = chart)));
					charts.CloseComponent();

					charts.OpenComponent<MudItem>(33);
					charts.AddAttribute(34, "xs", 12);
					charts.AddAttribute(35, "ChildContent", (RenderFragment)(item =>
						RenderChartPaper(item, propsH1, padding60, "H1", null, chart => chartH1 = chart)));
					charts.CloseComponent();
				}));
				column.CloseComponent();
			}));
			builder.CloseComponent();
		}

		/// <summary>
		/// Shared by both charts: wraps one Chart in a MudPaper sized by chartStyle and passes the
		/// rendered Chart instance to capture, which writes it into the matching field.
		/// </summary>
		private void RenderChartPaper(RenderTreeBuilder builder, ChartProps? props, uint padding, string name, uint? freeBars, Action<Chart> capture)
		{
			builder.OpenComponent<MudPaper>(21);
			builder.AddAttribute(22, "Class", "d-flex align-center justify-center mud-width-full pa-2");
			builder.AddAttribute(23, "Elevation", 3);
			builder.AddAttribute(24, "Style", chartStyle);
			builder.AddAttribute(25, "ChildContent", (RenderFragment)(paper =>
			{
				paper.OpenComponent<Chart>(26);
				paper.AddAttribute(27, "Props", props);
				paper.AddAttribute(28, "Padding", padding);
				paper.AddAttribute(29, "Name", name);
				// When freeBars is null, as for H1, the attribute is left out entirely, so that
				// Chart gets no FreeBars parameter.
				if (freeBars.HasValue)
				{
					paper.AddAttribute(30, "FreeBars", freeBars.Value);
				}

				// The renderer calls this with the component instance; the cast matches the Chart
				// opened just above.
				paper.AddComponentReferenceCapture(31, value => capture((Chart)value));
				paper.CloseComponent();
			}));
			builder.CloseComponent();
		}

		private void RenderInfoColumn(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudItem>(47);
			builder.AddAttribute(48, "xs", 6);
			builder.AddAttribute(49, "ChildContent", (RenderFragment)(column =>
			{
				column.OpenComponent<MudGrid>(50);
				column.AddAttribute(51, "Spacing", 1);
				column.AddAttribute(52, "ChildContent", (RenderFragment)(items =>
				{
					items.OpenComponent<MudItem>(53);
					items.AddAttribute(54, "xs", 12);
					// RenderTabsPaper receives the tab panels as a fragment and places them inside
					// a MudTabs; this first paper holds the positions and statistics tables.
					items.AddAttribute(55, "ChildContent", (RenderFragment)(item => RenderTabsPaper(item, tabs =>
					{
						tabs.OpenComponent<MudTabPanel>(67);
						tabs.AddAttribute(68, "Text", "Сделки");
						tabs.AddAttribute(69, "Icon", Icons.Material.Outlined.LibraryBooks);
						tabs.AddAttribute(70, "ChildContent", (RenderFragment)(panel =>
						{
							panel.OpenComponent<PositionsTable>(71);
							panel.CloseComponent();
						}));
						tabs.CloseComponent();

						tabs.OpenComponent<MudTabPanel>(73);
						tabs.AddAttribute(74, "Text", "Статистика");
						tabs.AddAttribute(75, "Icon", Icons.Material.Outlined.QueryStats);
						tabs.AddAttribute(76, "ChildContent", (RenderFragment)(panel =>
						{
							panel.OpenComponent<StatisticsTable>(77);
							panel.CloseComponent();
						}));
						tabs.CloseComponent();
					})));
					items.CloseComponent();

					items.OpenComponent<MudItem>(79);
					items.AddAttribute(80, "xs", 12);
					items.AddAttribute(81, "ChildContent", (RenderFragment)(item => RenderTabsPaper(item, tabs =>
					{
						tabs.OpenComponent<MudTabPanel>(93);
						tabs.AddAttribute(94, "Text", "Лог");
						tabs.AddAttribute(95, "Icon", Icons.Material.Outlined.Info);
						tabs.AddAttribute(96, "ChildContent", (RenderFragment)RenderLog);
						tabs.CloseComponent();
					})));
					items.CloseComponent();
				}));
				column.CloseComponent();
			}));
			builder.CloseComponent();
		}

		/// <summary>
		/// Static because it uses no page state: everything it shows comes in through panels.
		/// </summary>
		private static void RenderTabsPaper(RenderTreeBuilder builder, RenderFragment panels)
		{
			builder.OpenComponent<MudPaper>(56);
			builder.AddAttribute(57, "Class", "d-flex align-center justify-center mud-width-full");
			builder.AddAttribute(58, "Elevation", 3);
			builder.AddAttribute(59, "ChildContent", (RenderFragment)(paper =>
			{
				paper.OpenComponent<MudTabs>(60);
				paper.AddAttribute(61, "Elevation", 0);
				paper.AddAttribute(62, "Centered", true);
				paper.AddAttribute(63, "Rounded", true);
				paper.AddAttribute(64, "PanelClass", "pa-1");
				paper.AddAttribute(65, "Style", "width:100%");
				paper.AddAttribute(66, "ChildContent", panels);
				paper.CloseComponent();
			}));
			builder.CloseComponent();
		}

		private void RenderLog(RenderTreeBuilder builder)
		{
			builder.OpenComponent<MudSimpleTable>(97);
			builder.AddAttribute(98, "Hover", true);
			builder.AddAttribute(99, "Dense", true);
			builder.AddAttribute(100, "FixedHeader", true);
			builder.AddAttribute(101, "Style", "height: 200px; width: 100%");
			builder.AddAttribute(102, "ChildContent", (RenderFragment)(table =>
			{
				table.AddMarkupContent(103, "<thead><tr><th style=\"width: 5rem;\">Позиция</th><th>Сообщение</th></tr></thead>");
				table.OpenElement(104, "tbody");
				// Read on every render, so the log shows game.Messages as they stand whenever
				// OnStateChanged rerenders the page. An empty sequence leaves only the header and
				// an empty tbody. Each tuple gives a position, shown in bold, and a message.
				foreach ((uint position, string message) in game.Messages)
				{
					table.OpenElement(105, "tr");
					table.AddAttribute(106, "style", "font-size: 0.8em;");
					table.OpenElement(107, "td");
					table.OpenElement(108, "b");
					table.AddContent(109, position);
					table.CloseElement();
					table.CloseElement();
					table.OpenElement(111, "td");
					table.AddContent(112, message);
					table.CloseElement();
					table.CloseElement();
				}

				table.CloseElement();
			}));
			builder.CloseComponent();
		}

		/// <summary>
		/// Redraws only the two charts through their captured references, without rerendering the
		/// page.
		/// </summary>
		private void OnEmulationStepFinished()
		{
			this.chartM5?.ModelHasChanged();
			this.chartH1?.ModelHasChanged();
		}

		private void OnStateChanged()
		{
			this.StateHasChanged();
		}

		/// <summary>
		/// On the call from OnInitialized, both Clear calls are skipped because the chart
		/// references are not captured yet. They only reach the charts when RestartGame runs after
		/// the first render.
		/// </summary>
		private void RestartGame()
		{
			game.StartNewGame(500);
			this.chartM5?.Clear();
			this.chartH1?.Clear();
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();

			// The handlers are hooked up before RestartGame, so any notification raised while the
			// game starts reaches this page.
			game.SubscribeOnEmulationFinished(OnEmulationStepFinished);
			game.Subscribe(OnStateChanged);

			RestartGame();

			(Price low, Price high) = game.m5.GetRange(padding5, start, maxBarsM5);
			this.propsM5 = new ChartProps(
				Rect.From(chartWidth, 400),
				low,
				high,
				start,
				maxBarsM5,
				game.m5,
				5,
				game.Orders);

			(low, high) = game.m60.GetRange(padding60, start, maxBarsH1);
			this.propsH1 = new ChartProps(
				Rect.From(chartWidth, 300),
				low,
				high,
				start,
				maxBarsH1,
				game.m60,
				10,
				game.Orders);
		}

		/// <summary>
		/// The first render is the earliest point at which both references exist, so both charts
		/// are told to draw their model here.
		/// </summary>
		protected override void OnAfterRender(bool firstRender)
		{
			base.OnAfterRender(firstRender);

			if (firstRender)
			{
				this.chartM5?.ModelHasChanged();
				this.chartH1?.ModelHasChanged();
			}
		}

		/// <summary>
		/// Removes the same two handlers OnInitialized registered, so the service stops calling
		/// into this page once it is gone.
		/// </summary>
		public void Dispose()
		{
			game.UnsubscribeOnEmulationFinished(OnEmulationStepFinished);
			game.Unsubscribe(OnStateChanged);
		}
	}
}
