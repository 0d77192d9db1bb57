<%@ Page Language="C#" Inherits="FrontEnd_LiquidityMasterViewStoreInDB" %>
