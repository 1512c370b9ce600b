#pragma warning disable 1591

namespace Droid.PrivaRel.Free {
	
	
	/// <summary>
	///  resource class
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		public class Layout {
			
			public const int abc_action_bar_title_item = 2130968576;
			
			public const int abc_action_bar_up_container = 2130968577;
			
			public const int abc_action_bar_view_list_nav_layout = 2130968578;
			
			public const int abc_action_menu_item_layout = 2130968579;
			
			public const int abc_action_menu_layout = 2130968580;
			
			public const int abc_action_mode_bar = 2130968581;
			
			public const int abc_action_mode_close_item_material = 2130968582;
			
			public const int abc_activity_chooser_view = 2130968583;
			
			public const int abc_activity_chooser_view_list_item = 2130968584;
			
			public const int abc_alert_dialog_button_bar_material = 2130968585;
			
			public const int abc_alert_dialog_material = 2130968586;
			
			public const int abc_alert_dialog_title_material = 2130968587;
			
			public const int abc_dialog_title_material = 2130968588;
			
			public const int abc_expanded_menu_layout = 2130968589;
			
			public const int abc_list_menu_item_checkbox = 2130968590;
			
			public const int abc_list_menu_item_icon = 2130968591;
			
			public const int abc_list_menu_item_layout = 2130968592;
			
			public const int abc_list_menu_item_radio = 2130968593;
			
			public const int abc_popup_menu_header_item_layout = 2130968594;
			
			public const int abc_popup_menu_item_layout = 2130968595;
			
			public const int abc_screen_content_include = 2130968596;
			
			public const int abc_screen_simple = 2130968597;
			
			public const int abc_screen_simple_overlay_action_mode = 2130968598;
			
			public const int abc_screen_toolbar = 2130968599;
			
			public const int abc_search_dropdown_item_icons_2line = 2130968600;
			
			public const int abc_search_view = 2130968601;
			
			public const int abc_select_dialog_material = 2130968602;
			
			public const int AppBar = 2130968603;
			
			public const int BinaryPollAnswerItem = 2130968604;
			
			public const int BinaryPollView = 2130968605;
			
			public const int ChatFragment = 2130968606;
			
			public const int ChatMessageActionsBottomSheet = 2130968607;
			
			public const int ChatUnitDateHeader = 2130968608;
			
			public const int ChatUnitFeedIncoming = 2130968609;
			
			public const int ChatUnitFeedOutgoing = 2130968610;
			
			public const int ChatUnitIncoming = 2130968611;
			
			public const int ChatUnitNewMessages = 2130968612;
			
			public const int ChatUnitNotification = 2130968613;
			
			public const int ChatUnitOutgoing = 2130968614;
			
			public const int ChatUnitTopCommentsFooter = 2130968615;
			
			public const int ChatUnitTopCommentsHeader = 2130968616;
			
			public const int CircleProgressView = 2130968617;
			
			public const int com_facebook_activity_layout = 2130968618;
			
			public const int com_facebook_device_auth_dialog_fragment = 2130968619;
			
			public const int com_facebook_login_fragment = 2130968620;
			
			public const int com_facebook_tooltip_bubble = 2130968621;
			
			public const int CommentsDefaultUnit = 2130968622;
			
			public const int CommentsFloatingPanel = 2130968623;
			
			public const int CompetitionFragment = 2130968624;
			
			public const int design_bottom_navigation_item = 2130968625;
			
			public const int design_bottom_sheet_dialog = 2130968626;
			
			public const int design_layout_snackbar = 2130968627;
			
			public const int design_layout_snackbar_include = 2130968628;
			
			public const int design_layout_tab_icon = 2130968629;
			
			public const int design_layout_tab_text = 2130968630;
			
			public const int design_menu_item_action_area = 2130968631;
			
			public const int design_navigation_item = 2130968632;
			
			public const int design_navigation_item_header = 2130968633;
			
			public const int design_navigation_item_separator = 2130968634;
			
			public const int design_navigation_item_subheader = 2130968635;
			
			public const int design_navigation_menu = 2130968636;
			
			public const int design_navigation_menu_item = 2130968637;
			
			public const int design_text_input_password_icon = 2130968638;
			
			public const int FavUnitCompetitionInitial = 2130968639;
			
			public const int FavUnitHeader = 2130968640;
			
			public const int FavUnitHeaderInitial = 2130968641;
			
			public const int FavUnitItem = 2130968642;
			
			public const int FeedItemFragment = 2130968643;
			
			public const int FeedItemPollFragment = 2130968644;
			
			public const int FeedUnitMatches = 2130968645;
			
			public const int FeedUnitNews = 2130968646;
			
			public const int FeedUnitPoll = 2130968647;
			
			public const int GalleryActivity = 2130968648;
			
			public const int GalleryUnitPhoto = 2130968649;
			
			public const int InAppReplyNotificationUnit = 2130968650;
			
			public const int InitialFavoritesFragment = 2130968651;
			
			public const int InitialFavoritesListFragment = 2130968652;
			
			public const int LineupBenchUnitHeader = 2130968653;
			
			public const int LineupBenchUnitItem = 2130968654;
			
			public const int LineupPlayerUnit = 2130968655;
			
			public const int LoadingView = 2130968656;
			
			public const int LoggedIn = 2130968657;
			
			public const int Login = 2130968658;
			
			public const int Main = 2130968659;
			
			public const int MatchBetCompetitionUnit = 2130968660;
			
			public const int MatchBetUnit = 2130968661;
			
			public const int MatchBroadcastSwipeRefreshRecyclerView = 2130968662;
			
			public const int MatchEventUnit = 2130968663;
			
			public const int MatchInfoItem = 2130968664;
			
			public const int MatchItemFragment = 2130968665;
			
			public const int MatchItemIncidentUnitCard = 2130968666;
			
			public const int MatchItemIncidentUnitComment = 2130968667;
			
			public const int MatchItemIncidentUnitCountdown = 2130968668;
			
			public const int MatchItemIncidentUnitGoal = 2130968669;
			
			public const int MatchItemIncidentUnitStart = 2130968670;
			
			public const int MatchItemIncidentUnitSubstitution = 2130968671;
			
			public const int MatchItemSharePanel = 2130968672;
			
			public const int MatchLineupsFragment = 2130968673;
			
			public const int MatchPredictionUnit = 2130968674;
			
			public const int MatchStatUnit = 2130968675;
			
			public const int MatchUnitHeader = 2130968676;
			
			public const int MatchUnitHeaderSimple = 2130968677;
			
			public const int MatchUnitItem = 2130968678;
			
			public const int MatchUnitItemSimple = 2130968679;
			
			public const int MenuItem = 2130968680;
			
			public const int MenuItemEmpty = 2130968681;
			
			public const int MenuItemHeader = 2130968682;
			
			public const int messenger_button_send_blue_large = 2130968683;
			
			public const int messenger_button_send_blue_round = 2130968684;
			
			public const int messenger_button_send_blue_small = 2130968685;
			
			public const int messenger_button_send_white_large = 2130968686;
			
			public const int messenger_button_send_white_round = 2130968687;
			
			public const int messenger_button_send_white_small = 2130968688;
			
			public const int MoPubBigNativeAd = 2130968689;
			
			public const int MoPubSmallNativeAd = 2130968690;
			
			public const int notification_action = 2130968691;
			
			public const int notification_action_tombstone = 2130968692;
			
			public const int notification_media_action = 2130968693;
			
			public const int notification_media_cancel_action = 2130968694;
			
			public const int notification_template_big_media = 2130968695;
			
			public const int notification_template_big_media_custom = 2130968696;
			
			public const int notification_template_big_media_narrow = 2130968697;
			
			public const int notification_template_big_media_narrow_custom = 2130968698;
			
			public const int notification_template_custom_big = 2130968699;
			
			public const int notification_template_icon_group = 2130968700;
			
			public const int notification_template_lines_media = 2130968701;
			
			public const int notification_template_media = 2130968702;
			
			public const int notification_template_media_custom = 2130968703;
			
			public const int notification_template_part_chronometer = 2130968704;
			
			public const int notification_template_part_time = 2130968705;
			
			public const int PlayerStatsFragment = 2130968706;
			
			public const int PlayerStatsUnitHeader = 2130968707;
			
			public const int PlayerStatsUnitItem = 2130968708;
			
			public const int PollAnswerItem = 2130968709;
			
			public const int PollView = 2130968710;
			
			public const int PopupNewFeatures = 2130968711;
			
			public const int PredictionResultView = 2130968712;
			
			public const int preference = 2130968713;
			
			public const int preference_category = 2130968714;
			
			public const int preference_category_material = 2130968715;
			
			public const int preference_dialog_edittext = 2130968716;
			
			public const int preference_dropdown = 2130968717;
			
			public const int preference_dropdown_material = 2130968718;
			
			public const int preference_information = 2130968719;
			
			public const int preference_information_material = 2130968720;
			
			public const int preference_list_fragment = 2130968721;
			
			public const int preference_material = 2130968722;
			
			public const int preference_recyclerview = 2130968723;
			
			public const int preference_widget_checkbox = 2130968724;
			
			public const int preference_widget_seekbar = 2130968725;
			
			public const int preference_widget_switch = 2130968726;
			
			public const int preference_widget_switch_compat = 2130968727;
			
			public const int PromoAppsUnitItem = 2130968728;
			
			public const int SeasonAllMatchesFragment = 2130968729;
			
			public const int select_dialog_item_material = 2130968730;
			
			public const int select_dialog_multichoice_material = 2130968731;
			
			public const int select_dialog_singlechoice_material = 2130968732;
			
			public const int SettingsFragment = 2130968733;
			
			public const int ShareDialogFragment = 2130968734;
			
			public const int SharePanel = 2130968735;
			
			public const int SmallToolbarEmptyFragment = 2130968736;
			
			public const int SmallToolbarRecyclerViewFragment = 2130968737;
			
			public const int SpinnerItem = 2130968738;
			
			public const int SquadUnitHeader = 2130968739;
			
			public const int SquadUnitItem = 2130968740;
			
			public const int StandingUnitHeader = 2130968741;
			
			public const int StandingUnitItem = 2130968742;
			
			public const int support_simple_spinner_dropdown_item = 2130968743;
			
			public const int SwipeRefreshRecyclerView = 2130968744;
			
			public const int SwipeRefreshViewPager = 2130968745;
			
			public const int TabViewWithBadge = 2130968746;
			
			public const int TeamItemFragment = 2130968747;
			
			public const int TeamItemPhotoUnit = 2130968748;
			
			public const int TeamMemberFragment = 2130968749;
			
			public const int TeamSelectorFragment = 2130968750;
			
			public const int TeamSelectorUnitItem = 2130968751;
			
			public const int TeamsUnitItem = 2130968752;
			
			public const int TeamUnitHeader = 2130968753;
			
			public const int TeamUnitPlayer = 2130968754;
			
			public const int UserProfile = 2130968755;
			
			public const int UserProfileUnit = 2130968756;
			
			public const int VideoPlayback = 2130968757;
			
			public const int WebViewFragment = 2130968758;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			public const int FeedItemMenu = 2131689472;
			
			public const int GalleryMenu = 2131689473;
			
			public const int MatchItemMenu = 2131689474;
			
			public const int TeamItemMenu = 2131689475;
			
			public const int TeamMemberItemMenu = 2131689476;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class Mipmap {
			
			public const int ic_ad_choices = 2130903040;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class String {
			
			public const int CloseDrawer = 2131296360;
			
			public const int OpenDrawer = 2131296359;
			
			public const int abandoned = 2131296397;
			
			public const int abc_action_bar_home_description = 2131296306;
			
			public const int abc_action_bar_home_description_format = 2131296307;
			
			public const int abc_action_bar_home_subtitle_description_format = 2131296308;
			
			public const int abc_action_bar_up_description = 2131296309;
			
			public const int abc_action_menu_overflow_description = 2131296310;
			
			public const int abc_action_mode_done = 2131296311;
			
			public const int abc_activity_chooser_view_see_all = 2131296312;
			
			public const int abc_activitychooserview_choose_application = 2131296313;
			
			public const int abc_capital_off = 2131296314;
			
			public const int abc_capital_on = 2131296315;
			
			public const int abc_font_family_body_1_material = 2131296327;
			
			public const int abc_font_family_body_2_material = 2131296328;
			
			public const int abc_font_family_button_material = 2131296329;
			
			public const int abc_font_family_caption_material = 2131296330;
			
			public const int abc_font_family_display_1_material = 2131296331;
			
			public const int abc_font_family_display_2_material = 2131296332;
			
			public const int abc_font_family_display_3_material = 2131296333;
			
			public const int abc_font_family_display_4_material = 2131296334;
			
			public const int abc_font_family_headline_material = 2131296335;
			
			public const int abc_font_family_menu_material = 2131296336;
			
			public const int abc_font_family_subhead_material = 2131296337;
			
			public const int abc_font_family_title_material = 2131296338;
			
			public const int abc_search_hint = 2131296316;
			
			public const int abc_searchview_description_clear = 2131296317;
			
			public const int abc_searchview_description_query = 2131296318;
			
			public const int abc_searchview_description_search = 2131296319;
			
			public const int abc_searchview_description_submit = 2131296320;
			
			public const int abc_searchview_description_voice = 2131296321;
			
			public const int abc_shareactionprovider_share_with = 2131296322;
			
			public const int abc_shareactionprovider_share_with_application = 2131296323;
			
			public const int abc_toolbar_collapse_description = 2131296324;
			
			public const int about = 2131296485;
			
			public const int accept = 2131296273;
			
			public const int account_banned_message = 2131296619;
			
			public const int achievements = 2131296509;
			
			public const int @add = 2131296635;
			
			public const int adverts = 2131296373;
			
			public const int ago = 2131296426;
			
			public const int all_comments = 2131296617;
			
			public const int all_matches = 2131296533;
			
			public const int all_tournaments_and_teams = 2131296629;
			
			public const int allow = 2131296529;
			
			public const int @and = 2131296391;
			
			public const int and_particle = 2131296644;
			
			public const int app_chat = 2131296598;
			
			public const int app_name = 2131296357;
			
			public const int appbar_scrolling_view_behavior = 2131296339;
			
			public const int april = 2131296433;
			
			public const int aprilg = 2131296445;
			
			public const int assists_count = 2131296571;
			
			public const int august = 2131296437;
			
			public const int augustg = 2131296449;
			
			public const int away = 2131296467;
			
			public const int back = 2131296576;
			
			public const int be_the_first_to_comment = 2131296594;
			
			public const int bookings_count = 2131296572;
			
			public const int born = 2131296386;
			
			public const int bottom_sheet_behavior = 2131296340;
			
			public const int built_in = 2131296503;
			
			public const int buy = 2131296522;
			
			public const int buy_for = 2131296523;
			
			public const int cancel = 2131296494;
			
			public const int cancelled = 2131296398;
			
			public const int capacity = 2131296504;
			
			public const int captain = 2131296511;
			
			public const int cards = 2131296477;
			
			public const int character_counter_pattern = 2131296341;
			
			public const int chat_menu_title = 2131296602;
			
			public const int chat_menu_title2 = 2131296603;
			
			public const int chat_notifications = 2131296599;
			
			public const int chat_share_thoughts = 2131296597;
			
			public const int clear_cache = 2131296484;
			
			public const int clear_cache_confirmation = 2131296490;
			
			public const int close = 2131296528;
			
			public const int club_select_message = 2131296500;
			
			public const int cm = 2131296389;
			
			public const int coach = 2131296380;
			
			public const int coaches = 2131296385;
			
			public const int com_facebook_ads_learn_more = 2131296301;
			
			public const int com_facebook_device_auth_instructions = 2131296283;
			
			public const int com_facebook_image_download_unknown_error = 2131296284;
			
			public const int com_facebook_internet_permission_error_message = 2131296285;
			
			public const int com_facebook_internet_permission_error_title = 2131296286;
			
			public const int com_facebook_like_button_liked = 2131296287;
			
			public const int com_facebook_like_button_not_liked = 2131296288;
			
			public const int com_facebook_loading = 2131296289;
			
			public const int com_facebook_loginview_cancel_action = 2131296290;
			
			public const int com_facebook_loginview_log_in_button = 2131296291;
			
			public const int com_facebook_loginview_log_in_button_long = 2131296292;
			
			public const int com_facebook_loginview_log_out_action = 2131296293;
			
			public const int com_facebook_loginview_log_out_button = 2131296294;
			
			public const int com_facebook_loginview_logged_in_as = 2131296295;
			
			public const int com_facebook_loginview_logged_in_using_facebook = 2131296296;
			
			public const int com_facebook_send_button_text = 2131296297;
			
			public const int com_facebook_share_button_text = 2131296298;
			
			public const int com_facebook_skip_ad = 2131296302;
			
			public const int com_facebook_skip_ad_in = 2131296303;
			
			public const int com_facebook_tooltip_default = 2131296299;
			
			public const int comment1 = 2131296613;
			
			public const int comment2 = 2131296614;
			
			public const int comment5 = 2131296615;
			
			public const int comments = 2131296616;
			
			public const int common_google_play_services_enable_button = 2131296257;
			
			public const int common_google_play_services_enable_text = 2131296258;
			
			public const int common_google_play_services_enable_title = 2131296259;
			
			public const int common_google_play_services_install_button = 2131296260;
			
			public const int common_google_play_services_install_text = 2131296261;
			
			public const int common_google_play_services_install_title = 2131296262;
			
			public const int common_google_play_services_notification_ticker = 2131296263;
			
			public const int common_google_play_services_unknown_issue = 2131296256;
			
			public const int common_google_play_services_unsupported_text = 2131296264;
			
			public const int common_google_play_services_update_button = 2131296265;
			
			public const int common_google_play_services_update_text = 2131296266;
			
			public const int common_google_play_services_update_title = 2131296267;
			
			public const int common_google_play_services_updating_text = 2131296268;
			
			public const int common_google_play_services_wear_update_text = 2131296269;
			
			public const int common_open_on_phone = 2131296270;
			
			public const int common_signin_button_text = 2131296271;
			
			public const int common_signin_button_text_long = 2131296272;
			
			public const int corners = 2131296564;
			
			public const int country = 2131296388;
			
			public const int create_calendar_message = 2131296274;
			
			public const int create_calendar_title = 2131296275;
			
			public const int current_form = 2131296553;
			
			public const int d = 2131296457;
			
			public const int day1 = 2131296423;
			
			public const int day2 = 2131296424;
			
			public const int day5 = 2131296425;
			
			public const int debug_menu_ad_information = 2131296276;
			
			public const int debug_menu_creative_preview = 2131296277;
			
			public const int debug_menu_title = 2131296278;
			
			public const int debug_menu_troubleshooting = 2131296279;
			
			public const int december = 2131296441;
			
			public const int decemberg = 2131296453;
			
			public const int decline = 2131296280;
			
			public const int defender = 2131296377;
			
			public const int defenders = 2131296382;
			
			public const int define_roundedimageview = 2131296347;
			
			public const int discussion_has_not_started = 2131296593;
			
			public const int done = 2131296491;
			
			public const int download = 2131296524;
			
			public const int draw = 2131296466;
			
			public const int draws = 2131296556;
			
			public const int edit = 2131296636;
			
			public const int email = 2131296493;
			
			public const int empty = 2131296358;
			
			public const int euro_initial_text = 2131296631;
			
			public const int euro_live_recommendation = 2131296582;
			
			public const int events = 2131296364;
			
			public const int extra_time_break = 2131296540;
			
			public const int extra_time_first_half = 2131296539;
			
			public const int extra_time_second_half = 2131296541;
			
			public const int facebook_app_id = 2131296649;
			
			public const int facebook_login = 2131296640;
			
			public const int favorites = 2131296634;
			
			public const int february = 2131296431;
			
			public const int februaryg = 2131296443;
			
			public const int fifa_rating = 2131296505;
			
			public const int fifteen_minutes = 2131296487;
			
			public const int finished = 2131296395;
			
			public const int first_half = 2131296537;
			
			public const int first_half2 = 2131296547;
			
			public const int follow_favourite_team = 2131296585;
			
			public const int follow_live_commentary = 2131296586;
			
			public const int follow_the_news = 2131296583;
			
			public const int forward = 2131296379;
			
			public const int forwards = 2131296384;
			
			public const int fouls = 2131296565;
			
			public const int free = 2131296363;
			
			public const int free_apps = 2131296526;
			
			public const int full_time = 2131296543;
			
			public const int full_time2 = 2131296549;
			
			public const int general = 2131296470;
			
			public const int goal_dot = 2131296401;
			
			public const int goal_exclamation = 2131296400;
			
			public const int goalkeeper = 2131296376;
			
			public const int goalkeepers = 2131296381;
			
			public const int goals = 2131296476;
			
			public const int goals_count = 2131296502;
			
			public const int google_login = 2131296641;
			
			public const int groups = 2131296369;
			
			public const int h = 2131296427;
			
			public const int half_time = 2131296408;
			
			public const int head_coach = 2131296510;
			
			public const int head_to_head = 2131296554;
			
			public const int height = 2131296387;
			
			public const int height_one_letter = 2131296558;
			
			public const int home = 2131296465;
			
			public const int hot_news = 2131296473;
			
			public const int hour1 = 2131296420;
			
			public const int hour2 = 2131296421;
			
			public const int hour5 = 2131296422;
			
			public const int i_predict_draw = 2131296626;
			
			public const int i_predict_team_will_win = 2131296627;
			
			public const int image = 2131296591;
			
			public const int in_app = 2131296516;
			
			public const int initial_favorites_title = 2131296628;
			
			public const int installed = 2131296525;
			
			public const int instead_of = 2131296406;
			
			public const int january = 2131296430;
			
			public const int januaryg = 2131296442;
			
			public const int july = 2131296436;
			
			public const int julyg = 2131296448;
			
			public const int june = 2131296435;
			
			public const int juneg = 2131296447;
			
			public const int just_now = 2131296415;
			
			public const int kick_off = 2131296546;
			
			public const int l = 2131296458;
			
			public const int language = 2131296471;
			
			public const int later = 2131296530;
			
			public const int library_roundedimageview_author = 2131296348;
			
			public const int library_roundedimageview_authorWebsite = 2131296349;
			
			public const int library_roundedimageview_isOpenSource = 2131296350;
			
			public const int library_roundedimageview_libraryDescription = 2131296351;
			
			public const int library_roundedimageview_libraryName = 2131296352;
			
			public const int library_roundedimageview_libraryVersion = 2131296353;
			
			public const int library_roundedimageview_libraryWebsite = 2131296354;
			
			public const int library_roundedimageview_licenseId = 2131296355;
			
			public const int library_roundedimageview_repositoryLink = 2131296356;
			
			public const int lineups = 2131296411;
			
			public const int live = 2131296396;
			
			public const int log_in = 2131296637;
			
			public const int log_out = 2131296647;
			
			public const int logged_in = 2131296646;
			
			public const int m = 2131296428;
			
			public const int march = 2131296432;
			
			public const int marchg = 2131296444;
			
			public const int match = 2131296575;
			
			public const int match_announcement = 2131296474;
			
			public const int match_centre = 2131296544;
			
			public const int match_events = 2131296365;
			
			public const int match_finished = 2131296410;
			
			public const int match_start = 2131296475;
			
			public const int match_started = 2131296407;
			
			public const int matchday = 2131296545;
			
			public const int matchday1 = 2131296592;
			
			public const int matches = 2131296393;
			
			public const int may = 2131296434;
			
			public const int mayg = 2131296446;
			
			public const int messenger_send_button_text = 2131296300;
			
			public const int midfielder = 2131296378;
			
			public const int midfielders = 2131296383;
			
			public const int minute1 = 2131296417;
			
			public const int minute2 = 2131296418;
			
			public const int minute5 = 2131296419;
			
			public const int mp = 2131296455;
			
			public const int never_miss_game = 2131296587;
			
			public const int new_match_chat = 2131296596;
			
			public const int new_messages = 2131296595;
			
			public const int next = 2131296632;
			
			public const int night_mode = 2131296480;
			
			public const int no_ads = 2131296513;
			
			public const int no_ads_plus_subscription = 2131296521;
			
			public const int no_ads_text = 2131296519;
			
			public const int no_ads_text_with_subscription = 2131296520;
			
			public const int no_connection_text = 2131296581;
			
			public const int no_connection_title = 2131296580;
			
			public const int no_data_completition_stats = 2131296579;
			
			public const int no_data_live_commentary = 2131296578;
			
			public const int no_data_match_stats = 2131296577;
			
			public const int no_internet_connection = 2131296362;
			
			public const int no_thanks = 2131296459;
			
			public const int nodatamessage = 2131296361;
			
			public const int notifications = 2131296472;
			
			public const int november = 2131296440;
			
			public const int novemberg = 2131296452;
			
			public const int now = 2131296414;
			
			public const int october = 2131296439;
			
			public const int octoberg = 2131296451;
			
			public const int of = 2131296495;
			
			public const int off = 2131296486;
			
			public const int offsides = 2131296568;
			
			public const int ok = 2131296618;
			
			public const int one_hour = 2131296489;
			
			public const int @or = 2131296514;
			
			public const int our_applications = 2131296374;
			
			public const int own = 2131296413;
			
			public const int own_goal_dot = 2131296403;
			
			public const int own_goal_exclamation = 2131296402;
			
			public const int p = 2131296454;
			
			public const int paid_apps = 2131296527;
			
			public const int participation = 2131296508;
			
			public const int password_toggle_content_description = 2131296342;
			
			public const int path_password_eye = 2131296343;
			
			public const int path_password_eye_mask_strike_through = 2131296344;
			
			public const int path_password_eye_mask_visible = 2131296345;
			
			public const int path_password_strike_through = 2131296346;
			
			public const int pen = 2131296412;
			
			public const int penalties = 2131296569;
			
			public const int penalty_dot = 2131296405;
			
			public const int penalty_exclamation = 2131296404;
			
			public const int penalty_shootout = 2131296542;
			
			public const int photo = 2131296497;
			
			public const int photo_saved_to_gallery = 2131296498;
			
			public const int photos = 2131296496;
			
			public const int place_bet = 2131296468;
			
			public const int player = 2131296501;
			
			public const int poll = 2131296536;
			
			public const int popular_teams = 2131296630;
			
			public const int possession = 2131296561;
			
			public const int postponed = 2131296399;
			
			public const int prediction = 2131296621;
			
			public const int prediction1 = 2131296622;
			
			public const int prediction2 = 2131296623;
			
			public const int prediction5 = 2131296624;
			
			public const int privacy_policy = 2131296643;
			
			public const int profile_new_reply = 2131296606;
			
			public const int profile_no_notifications = 2131296605;
			
			public const int push_notifications_access = 2131296531;
			
			public const int push_notifications_access_message = 2131296532;
			
			public const int rate_application = 2131296482;
			
			public const int read_full_story = 2131296535;
			
			public const int ready = 2131296499;
			
			public const int red_card = 2131296551;
			
			public const int red_cards = 2131296567;
			
			public const int referee = 2131296574;
			
			public const int remind_later = 2131296460;
			
			public const int remove_ads = 2131296515;
			
			public const int remove_adverts = 2131296518;
			
			public const int reply = 2131296612;
			
			public const int reply_to = 2131296600;
			
			public const int reply_to_comment_by1 = 2131296610;
			
			public const int reply_to_comment_by2 = 2131296611;
			
			public const int report_comment_title = 2131296601;
			
			public const int report_comments_message = 2131296604;
			
			public const int reserve = 2131296559;
			
			public const int restore_purchases = 2131296517;
			
			public const int result = 2131296479;
			
			public const int s = 2131296429;
			
			public const int save = 2131296492;
			
			public const int search_menu_title = 2131296325;
			
			public const int season = 2131296366;
			
			public const int second_half = 2131296538;
			
			public const int second_half2 = 2131296548;
			
			public const int second_half_started = 2131296409;
			
			public const int select_team = 2131296584;
			
			public const int send = 2131296589;
			
			public const int september = 2131296438;
			
			public const int septemberg = 2131296450;
			
			public const int settings = 2131296368;
			
			public const int settings_back = 2131296469;
			
			public const int settings_substitutions = 2131296478;
			
			public const int share_with_friends = 2131296375;
			
			public const int shots = 2131296562;
			
			public const int shots_on_target = 2131296563;
			
			public const int silent_notification_mode = 2131296481;
			
			public const int source = 2131296590;
			
			public const int sponsored = 2131296620;
			
			public const int squad = 2131296512;
			
			public const int standings = 2131296394;
			
			public const int stats = 2131296560;
			
			public const int status_bar_notification_info_overflow = 2131296326;
			
			public const int store_picture_message = 2131296281;
			
			public const int store_picture_title = 2131296282;
			
			public const int str_continue = 2131296648;
			
			public const int str_in = 2131296390;
			
			public const int substitution = 2131296552;
			
			public const int substitutions = 2131296570;
			
			public const int tables = 2131296534;
			
			public const int team = 2131296367;
			
			public const int teams = 2131296370;
			
			public const int technical_support = 2131296483;
			
			public const int terms_of_use = 2131296645;
			
			public const int thirty_minutes = 2131296488;
			
			public const int today = 2131296392;
			
			public const int topscorers = 2131296371;
			
			public const int tournaments = 2131296633;
			
			public const int uefa_rating = 2131296506;
			
			public const int user_agreement = 2131296642;
			
			public const int user_invitation = 2131296638;
			
			public const int user_notification = 2131296639;
			
			public const int user_replied_to_you = 2131296609;
			
			public const int v7_preference_off = 2131296304;
			
			public const int v7_preference_on = 2131296305;
			
			public const int venue = 2131296573;
			
			public const int venues = 2131296372;
			
			public const int view_profile = 2131296607;
			
			public const int vote = 2131296461;
			
			public const int vote2 = 2131296462;
			
			public const int vote_email_subject = 2131296464;
			
			public const int vote_message = 2131296463;
			
			public const int w = 2131296456;
			
			public const int weight_one_letter = 2131296557;
			
			public const int who_will_win = 2131296625;
			
			public const int wins = 2131296555;
			
			public const int world_cup = 2131296507;
			
			public const int write_comment = 2131296608;
			
			public const int write_message = 2131296588;
			
			public const int yellow_card = 2131296550;
			
			public const int yellow_cards = 2131296566;
			
			public const int yesterday = 2131296416;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
