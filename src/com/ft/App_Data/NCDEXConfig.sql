CREATE TABLE IF NOT EXISTS NCDEXConfig (
    nMarketSegmentId INT NOT NULL,
    nToken INT NOT NULL,
    nTotalRange INT NOT NULL,
    nLiquidRange INT NOT NULL,
    nLiquidRangePer DECIMAL(18, 2) NOT NULL,
    nMin_MaXPer DECIMAL(18, 2) NOT NULL,
    nOprationFlag INT NOT NULL,
    PRIMARY KEY (nMarketSegmentId, nToken)
);

CREATE OR REPLACE PROCEDURE stp_LoadNCDEXConfigValue()
    SELECT nMarketSegmentId, nToken, nTotalRange, nLiquidRange, nLiquidRangePer, nMin_MaXPer, nOprationFlag
    FROM NCDEXConfig;

CREATE OR REPLACE PROCEDURE stp_AddandUpdateNCDEXConfigValue(pMarketSegmentId INT, pToken INT, pTotalRange INT,
    pLiquidRange INT, pLiquidRangePer DECIMAL(18, 2), pMin_MaXPer DECIMAL(18, 2), pOprationFlag INT)
    INSERT INTO NCDEXConfig VALUES (pMarketSegmentId, pToken, pTotalRange, pLiquidRange, pLiquidRangePer, pMin_MaXPer, pOprationFlag)
    ON DUPLICATE KEY UPDATE nTotalRange = pTotalRange, nLiquidRange = pLiquidRange, nLiquidRangePer = pLiquidRangePer,
        nMin_MaXPer = pMin_MaXPer, nOprationFlag = pOprationFlag;
