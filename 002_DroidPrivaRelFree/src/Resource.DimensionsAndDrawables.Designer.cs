#pragma warning disable 1591

namespace Droid.PrivaRel.Free {
	
	
	public partial class Resource {
		
		public class Dimension {
			
			public const int abc_action_bar_content_inset_material = 2131492908;
			
			public const int abc_action_bar_content_inset_with_nav = 2131492909;
			
			public const int abc_action_bar_default_height_material = 2131492897;
			
			public const int abc_action_bar_default_padding_end_material = 2131492910;
			
			public const int abc_action_bar_default_padding_start_material = 2131492911;
			
			public const int abc_action_bar_elevation_material = 2131492917;
			
			public const int abc_action_bar_icon_vertical_padding_material = 2131492918;
			
			public const int abc_action_bar_overflow_padding_end_material = 2131492919;
			
			public const int abc_action_bar_overflow_padding_start_material = 2131492920;
			
			public const int abc_action_bar_progress_bar_size = 2131492898;
			
			public const int abc_action_bar_stacked_max_height = 2131492921;
			
			public const int abc_action_bar_stacked_tab_max_width = 2131492922;
			
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131492923;
			
			public const int abc_action_bar_subtitle_top_margin_material = 2131492924;
			
			public const int abc_action_button_min_height_material = 2131492925;
			
			public const int abc_action_button_min_width_material = 2131492926;
			
			public const int abc_action_button_min_width_overflow_material = 2131492927;
			
			public const int abc_alert_dialog_button_bar_height = 2131492896;
			
			public const int abc_button_inset_horizontal_material = 2131492928;
			
			public const int abc_button_inset_vertical_material = 2131492929;
			
			public const int abc_button_padding_horizontal_material = 2131492930;
			
			public const int abc_button_padding_vertical_material = 2131492931;
			
			public const int abc_cascading_menus_min_smallest_width = 2131492932;
			
			public const int abc_config_prefDialogWidth = 2131492901;
			
			public const int abc_control_corner_material = 2131492933;
			
			public const int abc_control_inset_material = 2131492934;
			
			public const int abc_control_padding_material = 2131492935;
			
			public const int abc_dialog_fixed_height_major = 2131492902;
			
			public const int abc_dialog_fixed_height_minor = 2131492903;
			
			public const int abc_dialog_fixed_width_major = 2131492904;
			
			public const int abc_dialog_fixed_width_minor = 2131492905;
			
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131492936;
			
			public const int abc_dialog_list_padding_top_no_title = 2131492937;
			
			public const int abc_dialog_min_width_major = 2131492906;
			
			public const int abc_dialog_min_width_minor = 2131492907;
			
			public const int abc_dialog_padding_material = 2131492938;
			
			public const int abc_dialog_padding_top_material = 2131492939;
			
			public const int abc_dialog_title_divider_material = 2131492940;
			
			public const int abc_disabled_alpha_material_dark = 2131492941;
			
			public const int abc_disabled_alpha_material_light = 2131492942;
			
			public const int abc_dropdownitem_icon_width = 2131492943;
			
			public const int abc_dropdownitem_text_padding_left = 2131492944;
			
			public const int abc_dropdownitem_text_padding_right = 2131492945;
			
			public const int abc_edit_text_inset_bottom_material = 2131492946;
			
			public const int abc_edit_text_inset_horizontal_material = 2131492947;
			
			public const int abc_edit_text_inset_top_material = 2131492948;
			
			public const int abc_floating_window_z = 2131492949;
			
			public const int abc_list_item_padding_horizontal_material = 2131492950;
			
			public const int abc_panel_menu_list_width = 2131492951;
			
			public const int abc_progress_bar_height_material = 2131492952;
			
			public const int abc_search_view_preferred_height = 2131492953;
			
			public const int abc_search_view_preferred_width = 2131492954;
			
			public const int abc_seekbar_track_background_height_material = 2131492955;
			
			public const int abc_seekbar_track_progress_height_material = 2131492956;
			
			public const int abc_select_dialog_padding_start_material = 2131492957;
			
			public const int abc_switch_padding = 2131492913;
			
			public const int abc_text_size_body_1_material = 2131492958;
			
			public const int abc_text_size_body_2_material = 2131492959;
			
			public const int abc_text_size_button_material = 2131492960;
			
			public const int abc_text_size_caption_material = 2131492961;
			
			public const int abc_text_size_display_1_material = 2131492962;
			
			public const int abc_text_size_display_2_material = 2131492963;
			
			public const int abc_text_size_display_3_material = 2131492964;
			
			public const int abc_text_size_display_4_material = 2131492965;
			
			public const int abc_text_size_headline_material = 2131492966;
			
			public const int abc_text_size_large_material = 2131492967;
			
			public const int abc_text_size_medium_material = 2131492968;
			
			public const int abc_text_size_menu_header_material = 2131492969;
			
			public const int abc_text_size_menu_material = 2131492970;
			
			public const int abc_text_size_small_material = 2131492971;
			
			public const int abc_text_size_subhead_material = 2131492972;
			
			public const int abc_text_size_subtitle_material_toolbar = 2131492899;
			
			public const int abc_text_size_title_material = 2131492973;
			
			public const int abc_text_size_title_material_toolbar = 2131492900;
			
			public const int appbar_height_collapsed = 2131493032;
			
			public const int appbar_height_expanded = 2131493033;
			
			public const int bg_progress_bar_size = 2131493035;
			
			public const int cardview_compat_inset_shadow = 2131492893;
			
			public const int cardview_default_elevation = 2131492894;
			
			public const int cardview_default_radius = 2131492895;
			
			public const int com_facebook_auth_dialog_corner_radius = 2131492864;
			
			public const int com_facebook_auth_dialog_corner_radius_oversized = 2131492865;
			
			public const int com_facebook_button_corner_radius = 2131492866;
			
			public const int com_facebook_likeboxcountview_border_radius = 2131492867;
			
			public const int com_facebook_likeboxcountview_border_width = 2131492868;
			
			public const int com_facebook_likeboxcountview_caret_height = 2131492869;
			
			public const int com_facebook_likeboxcountview_caret_width = 2131492870;
			
			public const int com_facebook_likeboxcountview_text_padding = 2131492871;
			
			public const int com_facebook_likeboxcountview_text_size = 2131492872;
			
			public const int com_facebook_likeview_edge_padding = 2131492873;
			
			public const int com_facebook_likeview_internal_padding = 2131492874;
			
			public const int com_facebook_likeview_text_size = 2131492875;
			
			public const int com_facebook_profilepictureview_preset_size_large = 2131492876;
			
			public const int com_facebook_profilepictureview_preset_size_normal = 2131492877;
			
			public const int com_facebook_profilepictureview_preset_size_small = 2131492878;
			
			public const int com_facebook_share_button_compound_drawable_padding = 2131492879;
			
			public const int com_facebook_share_button_padding_bottom = 2131492880;
			
			public const int com_facebook_share_button_padding_left = 2131492881;
			
			public const int com_facebook_share_button_padding_right = 2131492882;
			
			public const int com_facebook_share_button_padding_top = 2131492883;
			
			public const int com_facebook_share_button_text_size = 2131492884;
			
			public const int com_facebook_tooltip_horizontal_padding = 2131492885;
			
			public const int design_appbar_elevation = 2131493002;
			
			public const int design_bottom_navigation_active_item_max_width = 2131493003;
			
			public const int design_bottom_navigation_active_text_size = 2131493004;
			
			public const int design_bottom_navigation_elevation = 2131493005;
			
			public const int design_bottom_navigation_height = 2131493006;
			
			public const int design_bottom_navigation_item_max_width = 2131493007;
			
			public const int design_bottom_navigation_item_min_width = 2131493008;
			
			public const int design_bottom_navigation_margin = 2131493009;
			
			public const int design_bottom_navigation_shadow_height = 2131493010;
			
			public const int design_bottom_navigation_text_size = 2131493011;
			
			public const int design_bottom_sheet_modal_elevation = 2131493012;
			
			public const int design_bottom_sheet_peek_height_min = 2131493013;
			
			public const int design_fab_border_width = 2131493014;
			
			public const int design_fab_elevation = 2131493015;
			
			public const int design_fab_image_size = 2131493016;
			
			public const int design_fab_size_mini = 2131493017;
			
			public const int design_fab_size_normal = 2131493018;
			
			public const int design_fab_translation_z_pressed = 2131493019;
			
			public const int design_navigation_elevation = 2131493020;
			
			public const int design_navigation_icon_padding = 2131493021;
			
			public const int design_navigation_icon_size = 2131493022;
			
			public const int design_navigation_max_width = 2131492994;
			
			public const int design_navigation_padding_bottom = 2131493023;
			
			public const int design_navigation_separator_vertical_padding = 2131493024;
			
			public const int design_snackbar_action_inline_max_width = 2131492995;
			
			public const int design_snackbar_background_corner_radius = 2131492996;
			
			public const int design_snackbar_elevation = 2131493025;
			
			public const int design_snackbar_extra_spacing_horizontal = 2131492997;
			
			public const int design_snackbar_max_width = 2131492998;
			
			public const int design_snackbar_min_width = 2131492999;
			
			public const int design_snackbar_padding_horizontal = 2131493026;
			
			public const int design_snackbar_padding_vertical = 2131493027;
			
			public const int design_snackbar_padding_vertical_2lines = 2131493000;
			
			public const int design_snackbar_text_size = 2131493028;
			
			public const int design_tab_max_width = 2131493029;
			
			public const int design_tab_scrollable_min_width = 2131493001;
			
			public const int design_tab_text_size = 2131493030;
			
			public const int design_tab_text_size_2line = 2131493031;
			
			public const int disabled_alpha_material_dark = 2131492974;
			
			public const int disabled_alpha_material_light = 2131492975;
			
			public const int fab_bottom_right_margin_bottom = 2131493070;
			
			public const int fab_bottom_right_margin_right = 2131493069;
			
			public const int feed_content_margin_left = 2131493036;
			
			public const int feed_content_margin_right = 2131493037;
			
			public const int feed_content_padding_bottom = 2131493038;
			
			public const int feed_date_font_size = 2131493045;
			
			public const int feed_photo_min_height = 2131493039;
			
			public const int feed_source_margin_left = 2131493046;
			
			public const int feed_text_font_size = 2131493042;
			
			public const int feed_title_font_size = 2131493041;
			
			public const int feed_title_margin_bottom = 2131493044;
			
			public const int feed_title_margin_top = 2131493043;
			
			public const int feed_video_min_height = 2131493040;
			
			public const int global_block_margin = 2131493034;
			
			public const int highlight_alpha_material_colored = 2131492976;
			
			public const int highlight_alpha_material_dark = 2131492977;
			
			public const int highlight_alpha_material_light = 2131492978;
			
			public const int hint_alpha_material_dark = 2131492979;
			
			public const int hint_alpha_material_light = 2131492980;
			
			public const int hint_pressed_alpha_material_dark = 2131492981;
			
			public const int hint_pressed_alpha_material_light = 2131492982;
			
			public const int incident_comment_font_size = 2131493052;
			
			public const int incident_margin_left = 2131493047;
			
			public const int incident_margin_right = 2131493048;
			
			public const int incident_minute_font_size = 2131493049;
			
			public const int incident_subtitle_font_size = 2131493051;
			
			public const int incident_title_font_size = 2131493050;
			
			public const int incident_title_margin_right = 2131493053;
			
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131492886;
			
			public const int item_touch_helper_swipe_escape_max_velocity = 2131492887;
			
			public const int item_touch_helper_swipe_escape_velocity = 2131492888;
			
			public const int match_content_margin_left = 2131493054;
			
			public const int match_content_margin_right = 2131493055;
			
			public const int match_content_padding_bottom = 2131493056;
			
			public const int match_team_title_font_size = 2131493057;
			
			public const int match_team_title_margin_top = 2131493058;
			
			public const int navigation_header_height = 2131493071;
			
			public const int navigation_header_top_padding = 2131493072;
			
			public const int notification_action_icon_size = 2131492983;
			
			public const int notification_action_text_size = 2131492984;
			
			public const int notification_big_circle_margin = 2131492985;
			
			public const int notification_content_margin_start = 2131492914;
			
			public const int notification_large_icon_height = 2131492986;
			
			public const int notification_large_icon_width = 2131492987;
			
			public const int notification_main_column_padding_top = 2131492915;
			
			public const int notification_media_narrow_margin = 2131492916;
			
			public const int notification_right_icon_size = 2131492988;
			
			public const int notification_right_side_padding_top = 2131492912;
			
			public const int notification_small_icon_background_padding = 2131492989;
			
			public const int notification_small_icon_size_as_large = 2131492990;
			
			public const int notification_subtext_size = 2131492991;
			
			public const int notification_top_pad = 2131492992;
			
			public const int notification_top_pad_large_text = 2131492993;
			
			public const int preference_icon_minWidth = 2131492889;
			
			public const int preference_seekbar_padding_end = 2131492890;
			
			public const int preference_seekbar_padding_start = 2131492891;
			
			public const int preference_seekbar_value_width = 2131492892;
			
			public const int profile_image_size = 2131493073;
			
			public const int profile_image_small_size = 2131493074;
			
			public const int profile_image_topmargin = 2131493075;
			
			public const int simpletooltip_animation_padding = 2131493068;
			
			public const int simpletooltip_arrow_height = 2131493067;
			
			public const int simpletooltip_arrow_width = 2131493066;
			
			public const int simpletooltip_margin = 2131493064;
			
			public const int simpletooltip_overlay_circle_offset = 2131493063;
			
			public const int simpletooltip_padding = 2131493065;
			
			public const int standing_column_width = 2131493062;
			
			public const int standing_font_size = 2131493059;
			
			public const int standing_header_font_size = 2131493061;
			
			public const int standing_title_font_size = 2131493060;
			
			static Dimension() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;
			
			public const int abc_action_bar_item_background_material = 2130837505;
			
			public const int abc_btn_borderless_material = 2130837506;
			
			public const int abc_btn_check_material = 2130837507;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;
			
			public const int abc_btn_colored_material = 2130837510;
			
			public const int abc_btn_default_mtrl_shape = 2130837511;
			
			public const int abc_btn_radio_material = 2130837512;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837515;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837516;
			
			public const int abc_cab_background_internal_bg = 2130837517;
			
			public const int abc_cab_background_top_material = 2130837518;
			
			public const int abc_cab_background_top_mtrl_alpha = 2130837519;
			
			public const int abc_control_background_material = 2130837520;
			
			public const int abc_dialog_material_background = 2130837521;
			
			public const int abc_edit_text_material = 2130837522;
			
			public const int abc_ic_ab_back_material = 2130837523;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2130837524;
			
			public const int abc_ic_clear_material = 2130837525;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837526;
			
			public const int abc_ic_go_search_api_material = 2130837527;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837528;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837529;
			
			public const int abc_ic_menu_overflow_material = 2130837530;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837531;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837532;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2130837533;
			
			public const int abc_ic_search_api_material = 2130837534;
			
			public const int abc_ic_star_black_16dp = 2130837535;
			
			public const int abc_ic_star_black_36dp = 2130837536;
			
			public const int abc_ic_star_black_48dp = 2130837537;
			
			public const int abc_ic_star_half_black_16dp = 2130837538;
			
			public const int abc_ic_star_half_black_36dp = 2130837539;
			
			public const int abc_ic_star_half_black_48dp = 2130837540;
			
			public const int abc_ic_voice_search_api_material = 2130837541;
			
			public const int abc_item_background_holo_dark = 2130837542;
			
			public const int abc_item_background_holo_light = 2130837543;
			
			public const int abc_list_divider_mtrl_alpha = 2130837544;
			
			public const int abc_list_focused_holo = 2130837545;
			
			public const int abc_list_longpressed_holo = 2130837546;
			
			public const int abc_list_pressed_holo_dark = 2130837547;
			
			public const int abc_list_pressed_holo_light = 2130837548;
			
			public const int abc_list_selector_background_transition_holo_dark = 2130837549;
			
			public const int abc_list_selector_background_transition_holo_light = 2130837550;
			
			public const int abc_list_selector_disabled_holo_dark = 2130837551;
			
			public const int abc_list_selector_disabled_holo_light = 2130837552;
			
			public const int abc_list_selector_holo_dark = 2130837553;
			
			public const int abc_list_selector_holo_light = 2130837554;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837555;
			
			public const int abc_popup_background_mtrl_mult = 2130837556;
			
			public const int abc_ratingbar_indicator_material = 2130837557;
			
			public const int abc_ratingbar_material = 2130837558;
			
			public const int abc_ratingbar_small_material = 2130837559;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837560;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837561;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837562;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2130837563;
			
			public const int abc_scrubber_track_mtrl_alpha = 2130837564;
			
			public const int abc_seekbar_thumb_material = 2130837565;
			
			public const int abc_seekbar_tick_mark_material = 2130837566;
			
			public const int abc_seekbar_track_material = 2130837567;
			
			public const int abc_spinner_mtrl_am_alpha = 2130837568;
			
			public const int abc_spinner_textfield_background_material = 2130837569;
			
			public const int abc_switch_thumb_material = 2130837570;
			
			public const int abc_switch_track_mtrl_alpha = 2130837571;
			
			public const int abc_tab_indicator_material = 2130837572;
			
			public const int abc_tab_indicator_mtrl_alpha = 2130837573;
			
			public const int abc_text_cursor_material = 2130837574;
			
			public const int abc_text_select_handle_left_mtrl_dark = 2130837575;
			
			public const int abc_text_select_handle_left_mtrl_light = 2130837576;
			
			public const int abc_text_select_handle_middle_mtrl_dark = 2130837577;
			
			public const int abc_text_select_handle_middle_mtrl_light = 2130837578;
			
			public const int abc_text_select_handle_right_mtrl_dark = 2130837579;
			
			public const int abc_text_select_handle_right_mtrl_light = 2130837580;
			
			public const int abc_textfield_activated_mtrl_alpha = 2130837581;
			
			public const int abc_textfield_default_mtrl_alpha = 2130837582;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837583;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2130837584;
			
			public const int abc_textfield_search_material = 2130837585;
			
			public const int abc_vector_test = 2130837586;
			
			public const int ad_button = 2130837587;
			
			public const int ad_choices_bg = 2130837588;
			
			public const int avatar_big_88dp = 2130837589;
			
			public const int avatar_big_bg = 2130837590;
			
			public const int avd_hide_password = 2130837591;
			
			public const int avd_hide_password_1 = 2130837829;
			
			public const int avd_hide_password_2 = 2130837830;
			
			public const int avd_hide_password_3 = 2130837831;
			
			public const int avd_show_password = 2130837592;
			
			public const int avd_show_password_1 = 2130837832;
			
			public const int avd_show_password_2 = 2130837833;
			
			public const int avd_show_password_3 = 2130837834;
			
			public const int bet_company_btn = 2130837593;
			
			public const int bet_match_btn = 2130837594;
			
			public const int bet_value_bg = 2130837595;
			
			public const int bets_logo_big = 2130837596;
			
			public const int bets_logo_small = 2130837597;
			
			public const int bg_fans_chat_counter = 2130837598;
			
			public const int bg_field = 2130837599;
			
			public const int bg_match_chat_counter = 2130837600;
			
			public const int bg_new_features_bubble = 2130837601;
			
			public const int bg_new_messages_button = 2130837602;
			
			public const int bg_user_profile_counter = 2130837603;
			
			public const int bg_write_comment_button = 2130837604;
			
			public const int border_bottom = 2130837605;
			
			public const int border_top = 2130837606;
			
			public const int border_top_bottom = 2130837607;
			
			public const int border_top_bottom_bg_white = 2130837608;
			
			public const int bottom_half_gradient_shape = 2130837609;
			
			public const int chat_incoming_bubble_bg = 2130837610;
			
			public const int chat_likes_active_bg = 2130837611;
			
			public const int chat_likes_inactive_bg = 2130837612;
			
			public const int chat_message_input_bg = 2130837613;
			
			public const int chat_outgoing_bubble_bg = 2130837614;
			
			public const int circle_grey = 2130837615;
			
			public const int circle_primary_color = 2130837616;
			
			public const int circle_progress_bg = 2130837617;
			
			public const int circle_progressbar = 2130837618;
			
			public const int circle_white = 2130837619;
			
			public const int com_facebook_auth_dialog_background = 2130837620;
			
			public const int com_facebook_auth_dialog_cancel_background = 2130837621;
			
			public const int com_facebook_auth_dialog_header_background = 2130837622;
			
			public const int com_facebook_button_background = 2130837623;
			
			public const int com_facebook_button_icon = 2130837624;
			
			public const int com_facebook_button_icon_blue = 2130837625;
			
			public const int com_facebook_button_icon_white = 2130837626;
			
			public const int com_facebook_button_like_background = 2130837627;
			
			public const int com_facebook_button_like_icon_selected = 2130837628;
			
			public const int com_facebook_button_login_silver_background = 2130837629;
			
			public const int com_facebook_button_send_background = 2130837630;
			
			public const int com_facebook_button_send_icon_blue = 2130837631;
			
			public const int com_facebook_button_send_icon_white = 2130837632;
			
			public const int com_facebook_close = 2130837633;
			
			public const int com_facebook_favicon_blue = 2130837634;
			
			public const int com_facebook_profile_picture_blank_portrait = 2130837635;
			
			public const int com_facebook_profile_picture_blank_square = 2130837636;
			
			public const int com_facebook_send_button_icon = 2130837637;
			
			public const int com_facebook_tooltip_black_background = 2130837638;
			
			public const int com_facebook_tooltip_black_bottomnub = 2130837639;
			
			public const int com_facebook_tooltip_black_topnub = 2130837640;
			
			public const int com_facebook_tooltip_black_xout = 2130837641;
			
			public const int com_facebook_tooltip_blue_background = 2130837642;
			
			public const int com_facebook_tooltip_blue_bottomnub = 2130837643;
			
			public const int com_facebook_tooltip_blue_topnub = 2130837644;
			
			public const int com_facebook_tooltip_blue_xout = 2130837645;
			
			public const int comments_count_btn_drw = 2130837646;
			
			public const int comments_count_btn_tc = 2130837647;
			
			public const int common_full_open_on_phone = 2130837648;
			
			public const int common_google_signin_btn_icon_dark = 2130837649;
			
			public const int common_google_signin_btn_icon_dark_focused = 2130837650;
			
			public const int common_google_signin_btn_icon_dark_normal = 2130837651;
			
			public const int common_google_signin_btn_icon_dark_normal_background = 2130837652;
			
			public const int common_google_signin_btn_icon_disabled = 2130837653;
			
			public const int common_google_signin_btn_icon_light = 2130837654;
			
			public const int common_google_signin_btn_icon_light_focused = 2130837655;
			
			public const int common_google_signin_btn_icon_light_normal = 2130837656;
			
			public const int common_google_signin_btn_icon_light_normal_background = 2130837657;
			
			public const int common_google_signin_btn_text_dark = 2130837658;
			
			public const int common_google_signin_btn_text_dark_focused = 2130837659;
			
			public const int common_google_signin_btn_text_dark_normal = 2130837660;
			
			public const int common_google_signin_btn_text_dark_normal_background = 2130837661;
			
			public const int common_google_signin_btn_text_disabled = 2130837662;
			
			public const int common_google_signin_btn_text_light = 2130837663;
			
			public const int common_google_signin_btn_text_light_focused = 2130837664;
			
			public const int common_google_signin_btn_text_light_normal = 2130837665;
			
			public const int common_google_signin_btn_text_light_normal_background = 2130837666;
			
			public const int continue_btn_bg = 2130837667;
			
			public const int corners_white = 2130837668;
			
			public const int design_bottom_navigation_item_background = 2130837669;
			
			public const int design_fab_background = 2130837670;
			
			public const int design_ic_visibility = 2130837671;
			
			public const int design_ic_visibility_off = 2130837672;
			
			public const int design_password_eye = 2130837673;
			
			public const int design_snackbar_background = 2130837674;
			
			public const int facebook_btn_bg = 2130837675;
			
			public const int google_btn_bg = 2130837676;
			
			public const int googleg_disabled_color_18 = 2130837677;
			
			public const int googleg_standard_color_18 = 2130837678;
			
			public const int ic_90live_logo = 2130837679;
			
			public const int ic_alarm_on_44dp = 2130837680;
			
			public const int ic_app_logo_white_transparent = 2130837681;
			
			public const int ic_arrow_back_white_24dp = 2130837682;
			
			public const int ic_arrow_forward_white_24dp = 2130837683;
			
			public const int ic_avatar_64dp = 2130837684;
			
			public const int ic_bg_assists = 2130837685;
			
			public const int ic_bg_cards = 2130837686;
			
			public const int ic_bg_goals = 2130837687;
			
			public const int ic_bg_noconnect = 2130837688;
			
			public const int ic_bg_squad = 2130837689;
			
			public const int ic_bg_stats = 2130837690;
			
			public const int ic_broadcast_44dp = 2130837691;
			
			public const int ic_close_22dp = 2130837692;
			
			public const int ic_close_44dp = 2130837693;
			
			public const int ic_close_share_44dp = 2130837694;
			
			public const int ic_comments_20dp = 2130837695;
			
			public const int ic_comments_44dp = 2130837696;
			
			public const int ic_feed_44dp = 2130837697;
			
			public const int ic_keyboard_arrow_right_white_24dp = 2130837698;
			
			public const int ic_launcher = 2130837699;
			
			public const int ic_like_active_12dp = 2130837700;
			
			public const int ic_like_inactive_12dp = 2130837701;
			
			public const int ic_lineup_44dp = 2130837702;
			
			public const int ic_login_16dp = 2130837703;
			
			public const int ic_logout_16dp = 2130837704;
			
			public const int ic_logout_44dp = 2130837705;
			
			public const int ic_match_44dp = 2130837706;
			
			public const int ic_match_chat_44dp = 2130837707;
			
			public const int ic_match_goal_44dp = 2130837708;
			
			public const int ic_match_info_44dp = 2130837709;
			
			public const int ic_match_sub_24dp = 2130837710;
			
			public const int ic_match_video = 2130837711;
			
			public const int ic_menu_44dp = 2130837712;
			
			public const int ic_menu_white_24dp = 2130837713;
			
			public const int ic_news_gallery_22dp = 2130837714;
			
			public const int ic_notification_12dp = 2130837715;
			
			public const int ic_notification_live_24dp = 2130837716;
			
			public const int ic_notifications_none_white_24dp = 2130837717;
			
			public const int ic_notifications_on_white_24dp = 2130837718;
			
			public const int ic_notifications_white_24dp = 2130837719;
			
			public const int ic_our_apps_44dp = 2130837720;
			
			public const int ic_photo_small = 2130837721;
			
			public const int ic_player_default = 2130837722;
			
			public const int ic_players_44dp = 2130837723;
			
			public const int ic_poll_match = 2130837724;
			
			public const int ic_poll_user = 2130837725;
			
			public const int ic_poll_vote = 2130837726;
			
			public const int ic_predict_draw = 2130837727;
			
			public const int ic_predict_vote = 2130837728;
			
			public const int ic_reply_24dp = 2130837729;
			
			public const int ic_rrarrow_12dp = 2130837730;
			
			public const int ic_select_favs = 2130837731;
			
			public const int ic_select_favs_sel = 2130837732;
			
			public const int ic_select_team_checked_w_22dp = 2130837733;
			
			public const int ic_select_team_default_w_22dp = 2130837734;
			
			public const int ic_settings_44dp = 2130837735;
			
			public const int ic_share_44dp = 2130837736;
			
			public const int ic_share_fb_16dp = 2130837737;
			
			public const int ic_share_more_16dp = 2130837738;
			
			public const int ic_share_tw_16dp = 2130837739;
			
			public const int ic_share_wa_16dp = 2130837740;
			
			public const int ic_share_white_24dp = 2130837741;
			
			public const int ic_splash = 2130837742;
			
			public const int ic_src_instagram = 2130837743;
			
			public const int ic_src_twitter = 2130837744;
			
			public const int ic_src_web = 2130837745;
			
			public const int ic_src_youtube = 2130837746;
			
			public const int ic_stats_44dp = 2130837747;
			
			public const int ic_stats_assists_44dp = 2130837748;
			
			public const int ic_stats_cards_44dp = 2130837749;
			
			public const int ic_stats_goals_44dp = 2130837750;
			
			public const int ic_tables_44dp = 2130837751;
			
			public const int ic_team_default_50dp = 2130837752;
			
			public const int ic_trophy_44dp = 2130837753;
			
			public const int ic_wiki = 2130837754;
			
			public const int learn_more_bg = 2130837755;
			
			public const int match_bg = 2130837756;
			
			public const int match_comment_goal = 2130837757;
			
			public const int match_comment_red_card = 2130837758;
			
			public const int match_comment_second_yellow_card = 2130837759;
			
			public const int match_comment_substitution = 2130837760;
			
			public const int match_comment_yellow_card = 2130837761;
			
			public const int match_goal = 2130837762;
			
			public const int match_poll = 2130837763;
			
			public const int match_poll_answer_button = 2130837764;
			
			public const int match_red_card = 2130837765;
			
			public const int match_second_yellow_card = 2130837766;
			
			public const int match_substitution = 2130837767;
			
			public const int match_yellow_card = 2130837768;
			
			public const int menu_item_selected_shape = 2130837769;
			
			public const int messenger_bubble_large_blue = 2130837770;
			
			public const int messenger_bubble_large_white = 2130837771;
			
			public const int messenger_bubble_small_blue = 2130837772;
			
			public const int messenger_bubble_small_white = 2130837773;
			
			public const int messenger_button_blue_bg_round = 2130837774;
			
			public const int messenger_button_blue_bg_selector = 2130837775;
			
			public const int messenger_button_send_round_shadow = 2130837776;
			
			public const int messenger_button_white_bg_round = 2130837777;
			
			public const int messenger_button_white_bg_selector = 2130837778;
			
			public const int nav_drawer_image = 2130837779;
			
			public const int navigation_empty_icon = 2130837780;
			
			public const int notification_action_background = 2130837781;
			
			public const int notification_bg = 2130837782;
			
			public const int notification_bg_low = 2130837783;
			
			public const int notification_bg_low_normal = 2130837784;
			
			public const int notification_bg_low_pressed = 2130837785;
			
			public const int notification_bg_normal = 2130837786;
			
			public const int notification_bg_normal_pressed = 2130837787;
			
			public const int notification_icon_background = 2130837788;
			
			public const int notification_template_icon_bg = 2130837827;
			
			public const int notification_template_icon_low_bg = 2130837828;
			
			public const int notification_tile_bg = 2130837789;
			
			public const int notify_panel_notification_icon_bg = 2130837790;
			
			public const int poll_answer_button = 2130837791;
			
			public const int poll_answer_button_pr = 2130837792;
			
			public const int poll_answer_percent = 2130837793;
			
			public const int poll_answer_percent_bg = 2130837794;
			
			public const int poll_answer_percent_max = 2130837795;
			
			public const int poll_answer_percent_max_allrounds = 2130837796;
			
			public const int poll_button = 2130837797;
			
			public const int predict_answer_button = 2130837798;
			
			public const int predict_answer_button_pr = 2130837799;
			
			public const int predict_button = 2130837800;
			
			public const int preference_list_divider_material = 2130837801;
			
			public const int profile_unit_bg = 2130837802;
			
			public const int profile_unit_lastseen = 2130837803;
			
			public const int promo_apps_action_button = 2130837804;
			
			public const int score_finished_circle = 2130837805;
			
			public const int score_finished_circle_small = 2130837806;
			
			public const int score_finished_circle_with_bg = 2130837807;
			
			public const int score_live_circle = 2130837808;
			
			public const int score_live_circle_small = 2130837809;
			
			public const int score_live_circle_with_bg = 2130837810;
			
			public const int share_panel_bg = 2130837811;
			
			public const int share_predict_btn_def = 2130837812;
			
			public const int share_predict_btn_pr = 2130837813;
			
			public const int share_prediction_btn = 2130837814;
			
			public const int sharepanel_fb_button = 2130837815;
			
			public const int sharepanel_more_button = 2130837816;
			
			public const int sharepanel_tw_button = 2130837817;
			
			public const int sharepanel_wa_button = 2130837818;
			
			public const int splash_screen = 2130837819;
			
			public const int team_select_bg = 2130837820;
			
			public const int team_select_done_button = 2130837821;
			
			public const int team_selector_bg = 2130837822;
			
			public const int team_selector_item_bg = 2130837823;
			
			public const int teams_list_likes_count_bg = 2130837824;
			
			public const int text_color_states = 2130837825;
			
			public const int userprofile_circle_bg = 2130837826;
			
			static Drawable() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Boolean {
			
			public const int is_right_to_left = 2131165184;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			public const int ColorPrimary = 2131361792;
			
			public const int global_bg_color = 2131361793;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Style {
			
			public const int AppTheme_Settings = 2131427328;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Xml {
			
			public const int Settings = 2131099648;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] ActionBar;
			
			public static int[] ActionBarLayout;
			
			public static int[] ActionMenuItemView;
			
			public static int[] ActionMode;
			
			public static int[] ActivityChooserView;
			
			public static int[] AdsAttrs;
			
			public static int[] AlertDialog;
			
			public static int[] AppBarLayout;
			
			public static int[] AppBarLayoutStates;
			
			public static int[] AppBarLayout_Layout;
			
			public static int[] AppCompatImageView;
			
			public static int[] AppCompatSeekBar;
			
			public static int[] AppCompatTextHelper;
			
			public static int[] AppCompatTextView;
			
			public static int[] AppCompatTheme;
			
			public static int[] BackgroundStyle;
			
			public static int[] BottomNavigationView;
			
			public static int[] BottomSheetBehavior_Layout;
			
			public static int[] ButtonBarLayout;
			
			public static int[] CardView;
			
			public static int[] CheckBoxPreference;
			
			public static int[] CollapsingToolbarLayout;
			
			public static int[] CollapsingToolbarLayout_Layout;
			
			public static int[] ColorStateListItem;
			
			public static int[] CompoundButton;
			
			public static int[] CoordinatorLayout;
			
			public static int[] CoordinatorLayout_Layout;
			
			public static int[] DesignTheme;
			
			public static int[] DialogPreference;
			
			public static int[] DrawerArrowToggle;
			
			public static int[] FloatingActionButton;
			
			public static int[] FloatingActionButton_Behavior_Layout;
			
			public static int[] ForegroundLinearLayout;
			
			public static int[] LinearLayoutCompat;
			
			public static int[] LinearLayoutCompat_Layout;
			
			public static int[] ListPopupWindow;
			
			public static int[] ListPreference;
			
			public static int[] LoadingImageView;
			
			public static int[] MenuGroup;
			
			public static int[] MenuItem;
			
			public static int[] MenuView;
			
			public static int[] MultiSelectListPreference;
			
			public static int[] NavigationView;
			
			public static int[] PercentLayout_Layout;
			
			public static int[] PopupWindow;
			
			public static int[] PopupWindowBackgroundState;
			
			public static int[] Preference;
			
			public static int[] PreferenceFragment;
			
			public static int[] PreferenceFragmentCompat;
			
			public static int[] PreferenceGroup;
			
			public static int[] PreferenceImageView;
			
			public static int[] PreferenceTheme;
			
			public static int[] RecycleListView;
			
			public static int[] RecyclerView;
			
			public static int[] RoundedImageView;
			
			public static int[] ScrimInsetsFrameLayout;
			
			public static int[] ScrollingViewBehavior_Layout;
			
			public static int[] SearchView;
			
			public static int[] SeekBarPreference;
			
			public static int[] SignInButton;
			
			public static int[] SnackbarLayout;
			
			public static int[] Spinner;
			
			public static int[] SwitchCompat;
			
			public static int[] SwitchPreference;
			
			public static int[] SwitchPreferenceCompat;
			
			public static int[] TabItem;
			
			public static int[] TabLayout;
			
			public static int[] TextAppearance;
			
			public static int[] TextInputLayout;
			
			public static int[] Toolbar;
			
			public static int[] View;
			
			public static int[] ViewBackgroundHelper;
			
			public static int[] ViewStubCompat;
			
			public static int[] com_facebook_like_view;
			
			public static int[] com_facebook_login_view;
			
			public static int[] com_facebook_profile_picture_view;
		}
	}
}
#pragma warning restore 1591
